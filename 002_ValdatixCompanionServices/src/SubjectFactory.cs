/*
 * Builds Subject objects either blank or from one imported record: a CSV line already split into
 * fields, or an NPOI spreadsheet row. Column positions and the date format come from
 * ImportFileSettings. A column that is not configured (null) or has a negative index leaves its
 * property null. Both import paths mark the subject as imported and fill the same five properties.
 */
using System;
using System.Globalization;
using Valdatix.Companion.Declarations.Models;
using NPOI.SS.UserModel;

namespace Valdatix.Companion.Services
{
    public static class SubjectFactory
    {
        public static Subject CreateNewSubject()
        {
            return new Subject
            {
                IsImported = false
            };
        }

        /// <summary>
        /// Gender is not read from the record and keeps the value of a new Subject.
        /// </summary>
        public static Subject FromCsvRecord(string[] record, ImportFileSettings settings)
        {
            var result = CreateNewSubject();
            result.IsImported = true;
            result.Id = DetermineStringValue(record, settings.IdColumn?.ColumnIndex);
            result.LastName = DetermineStringValue(record, settings.NameColumn?.ColumnIndex);
            result.FirstName = DetermineStringValue(record, settings.FirstNameColumn?.ColumnIndex);
            result.DateOfBirth = DetermineDateValue(record, settings.DateOfBirthColumn?.ColumnIndex,
                settings.DateTimeFormat);
            result.OtherInfo = DetermineStringValue(record, settings.OtherInfoColumn?.ColumnIndex);
            return result;
        }

        public static Subject FromExcelRecord(IRow dataRow, ImportFileSettings settings)
        {
            var result = CreateNewSubject();
            result.IsImported = true;
            result.Id = DetermineStringValue(dataRow, settings.IdColumn?.ColumnIndex);
            result.LastName = DetermineStringValue(dataRow, settings.NameColumn?.ColumnIndex);
            result.FirstName = DetermineStringValue(dataRow, settings.FirstNameColumn?.ColumnIndex);
            result.DateOfBirth =
                DetermineDateValue(dataRow, settings.DateOfBirthColumn?.ColumnIndex, settings.DateTimeFormat);
            result.OtherInfo = DetermineStringValue(dataRow, settings.OtherInfoColumn?.ColumnIndex);
            return result;
        }

        /// <summary>
        /// A missing cell yields null; otherwise the result is NPOI's text form of the cell.
        /// </summary>
        private static string? DetermineStringValue(IRow row, int? index)
        {
            if (!index.HasValue || index < 0)
                return null;
            var cell = row.GetCell(index.Value);
            return cell?.ToString();
        }

        /// <summary>
        /// Tries three readings in order: the cell's date value, then its string value parsed with
        /// the exact format, then its ToString text parsed the same way. Exceptions from the first
        /// two are swallowed so the next one can run. A null cell fails both and reaches the last,
        /// where TryParseExact of null gives false and the result is null.
        /// </summary>
        private static DateTime? DetermineDateValue(IRow row, int? index, string format)
        {
            if (!index.HasValue || index < 0)
                return null;
            var cell = row.GetCell(index.Value);
            try
            {
                // For a text cell this read throws, and the catch lets the string-based parses
                // below run.
                if (cell.DateCellValue is DateTime date)
                    return date;
            }
            catch
            {
                // ignored
            }

            try
            {
                // A null provider parses with the current culture, and DateTimeStyles.None rejects
                // surrounding whitespace. With format "dd.MM.yyyy", "03.11.1985" parses but "
                // 03.11.1985" does not.
                return DateTime.ParseExact(cell.StringCellValue, format, null,
                    DateTimeStyles.None);
            }
            catch
            {
                // ignored
            }

            return DateTime.TryParseExact(cell?.ToString(), format, null, DateTimeStyles.None,
                out var dateTime)
                ? dateTime
                : null;
        }

        /// <summary>
        /// The field is trimmed, so "  Smith " becomes "Smith". An index at or past the end returns
        /// null instead of throwing, for example index 5 on a 4-field line.
        /// </summary>
        private static string? DetermineStringValue(string[] values, int? index)
        {
            if (index.HasValue && index.Value >= 0 && values.Length > index)
                return values[index.Value]?.Trim();
            return null;
        }

        /// <summary>
        /// The trimmed field is parsed exactly with the format, and empty, missing or non-matching
        /// text gives null.
        /// </summary>
        private static DateTime? DetermineDateValue(string[] values, int? index, string format)
        {
            return
                DateTime.TryParseExact(DetermineStringValue(values, index), format, null,
                    DateTimeStyles.None, out var dateTime)
                    ? dateTime
                    : null;
        }
    }
}
