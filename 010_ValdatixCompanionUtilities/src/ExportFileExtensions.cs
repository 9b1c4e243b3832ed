/*
 * Builds the header row and the per-subject rows of a subject export. Each row holds fifteen
 * values in the same order as the fifteen headers, so a column added or moved in one list must be
 * added or moved in the other. ToSubjectExportRecord formats the birth date with the optional
 * settings' format or the current culture's short date, maps the overall result to localized text
 * and formats the test date with the current culture's general pattern.
 */
using Valdatix.Companion.Declarations.Enums;
using Valdatix.Companion.Declarations.Models;
using Valdatix.Companion.Translations;
using System.Globalization;
namespace Valdatix.Companion.Utilities
{
    /// <summary>
    /// Extensions related to handling export files
    /// </summary>
    internal static class ExportFileExtensions
    {
        /// <summary>
        /// A new array is built on each access, so a caller that changes it does not affect later
        /// calls.
        /// </summary>
        public static string[] ExportHeaders => new[]
        {
            Strings.ExportFileHeader_SubjectId,
            Strings.MainView_SubjectList_Header_LastName,
            Strings.MainView_SubjectList_Header_FirstName,
            Strings.MainView_SubjectList_Header_DateOfBirth,
            Strings.MainView_SubjectList_Header_OtherInfo,
            Strings.MainView_SubjectList_Header_Result,
            Strings.ExportFileHeader_TestDate,
            Strings.ExportFileHeader_Notes,
            Strings.ExportFileHeader_Screener,
            Strings.ExportFileHeader_ScreeningRight,
            Strings.ExportFileHeader_ScreeningLeft,
            Strings.ExportFileHeader_AudiometryRight,
            Strings.ExportFileHeader_AudiometryLeft,
            Strings.ExportFileHeader_PtaRight,
            Strings.ExportFileHeader_PtaLeft
        };

        /// <summary>
        /// Converts subject to export record which is ready to be serialized
        /// </summary>
        /// <param name="subject">The source subject.</param>
        /// <param name="settings">The import file settings.</param>
        /// <returns>Converted record</returns>
        public static string[] ToSubjectExportRecord(this Subject subject, ImportFileSettings? settings = default)
        {
            // Sub method to convert nullable data to string
            static string DateToString(DateTime? dateTime, string format)
            {
                // A missing birth date becomes an empty cell rather than an exception.
                if (dateTime == default)
                {
                    return string.Empty;
                }

                // With an explicit format such as yyyy-MM-dd, the invariant culture keeps digits
                // and separators the same on every machine.
                var dateTimeCulture = CultureInfo.InvariantCulture;
                // A null or empty format, including when no settings are passed, falls back to the
                // current culture's short date pattern.
                if (string.IsNullOrEmpty(format))
                {
                    format = "d";
                    dateTimeCulture = CultureInfo.CurrentCulture;
                }

                // The null-forgiving operator holds because null returned early above.
                return dateTime!.Value.ToString(format, dateTimeCulture);
            }

            // Sub method to convert screening result to string
            static string ConvertScreeningResultToString(ScreeningResult? result) => result switch
            {
                ScreeningResult.Pass => Strings.ScreeningResult_Pass,
                ScreeningResult.Fail => Strings.ScreeningResult_Fail,
                ScreeningResult.Incomplete => Strings.ScreeningResult_Incomplete,
                _ => string.Empty,
            };

            // A missing test date gives a null entry here rather than the empty string used for a
            // missing birth date.
            return new[]
            {
                subject.Id,
                subject.LastName,
                subject.FirstName,
                DateToString(subject.DateOfBirth, settings?.DateTimeFormat),
                subject.OtherInfo,
                ConvertScreeningResultToString(subject.OverallResult),
                subject.TestDate?.ToString("g", CultureInfo.CurrentCulture),
                subject.Notes,
                subject.Screener,
                subject.ScreeningRight,
                subject.ScreeningLeft,
                subject.AudiometryRight,
                subject.AudiometryLeft,
                subject.PtaRight,
                subject.PtaLeft
            };
        }
    }
}
