/*
 * Maps file formats to their extensions and back, with one static table serving both directions.
 */
using Valdatix.Companion.Declarations.Enums;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Valdatix.Companion.Declarations
{
    public static class FileFormatExtensions
    {
        private static readonly IDictionary<FileFormat, string[]> m_fileFormatExtensions = new Dictionary<FileFormat, string[]>
        {
            { FileFormat.Csv, new string []{ "csv" } },
            { FileFormat.Excel, new string[] { "xls", "xlsx" } }
        };

        public static string[] ToExtensions(this FileFormat fileFormat)
        {
            // A format missing from the table throws rather than returning an empty array; the
            // array returned is the table's own instance.
            if (!m_fileFormatExtensions.ContainsKey(fileFormat)) throw new ArgumentOutOfRangeException(nameof(fileFormat), $"{fileFormat}");

            return m_fileFormatExtensions[fileFormat];
        }
        public static FileFormat FromExtension(string extension)
        {
            // Removes every dot, then lowercases and trims, so ".XLSX" becomes "xlsx" and maps to
            // Excel; an unknown extension yields the default FileFormat value.
            extension = extension.Replace(".", "").ToLowerInvariant().Trim();
            return m_fileFormatExtensions.FirstOrDefault(s => s.Value.Contains(extension)).Key;
        }
    }
}
