/*
 * Converts between System.Version and a packed long. The long holds major, then minor and build in
 * three decimal digits each, then revision in five, so numeric order follows version order while
 * each part fits its width. ToShortVersion formats a version and drops trailing zero parts.
 */
using System;

namespace DRATELIO.Common.AutoUpdate.Common.Utils
{
    public static class VersionHelper
    {
        /// <summary>
        /// The Version constructor throws if the string is not a valid version.
        /// </summary>
        public static long ToNumber(string versionString)
        {
            return ToNumber(new Version(versionString));
        }

        public static long ToNumber(this Version version)
        {
            var major = version.Major.ToString().PadLeft(3, '0');
            var minor = version.Minor.ToString().PadLeft(3, '0');
            // An unset Build or Revision (-1) counts as 0.
            var build = Math.Max(version.Build, 0).ToString().PadLeft(3, '0');
            var revision = Math.Max(version.Revision, 0).ToString().PadLeft(5, '0');

            return long.Parse(major + minor + build + revision);
        }

        public static Version ToVersion(this long versionNumber)
        {
            // Padding to 12 digits makes sure the fixed 11-digit tail and at least one major digit
            // exist; e.g. 300004 becomes "000000300004", which reads back as 0.0.3.4.
            var number = versionNumber.ToString().PadLeft(12, '0');

            var revision = int.Parse(number.Substring(number.Length - 5));
            var build = int.Parse(number.Substring(number.Length - 8, 3));
            var minor = int.Parse(number.Substring(number.Length - 11, 3));
            var major = int.Parse(number.Substring(0, number.Length - 11));

            return new Version(major, minor, build, revision);
        }

        public static string ToShortVersion(this Version version, int minimum = 1)
        {
            var result = version.Major.ToString();

            var minorNotZero = version.Minor > 0;
            var buildNotZero = version.Build > 0;
            var revisionNotZero = version.Revision > 0;

            // A nonzero later part forces each earlier part to print, so no gap appears.
            if (minorNotZero || buildNotZero || revisionNotZero || minimum >= 2)
            {
                result += $".{version.Minor}";
            }

            if (buildNotZero || revisionNotZero || minimum >= 3)
            {
                result += $".{version.Build}";
            }

            if (revisionNotZero || minimum >= 4)
            {
                result += $".{version.Revision}";
            }

            return result;
        }
    }
}
