/*
 * Formats dates with the current culture's short date pattern, which is read again on each call,
 * so a culture change applies to the next call.
 */
using System.Globalization;

namespace Valdatix.Companion.Declarations.Class;

public static class DateFormatProvider
{
    public static string GetDateFormat() => CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern;

    public static string ToShortSystemDateString(this DateTime dateTime) => dateTime.ToString(GetDateFormat(), CultureInfo.CurrentCulture);
}
