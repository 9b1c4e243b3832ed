/*
 * Reads a CSV file into memory once at construction and parses that text again with CsvHelper on
 * every call, splitting fields on the separator from the settings. ReadHeader reads records up to
 * the configured header row and turns its non-blank cells into captions with their column
 * positions. ReadData skips the same number of leading records and converts each later record into
 * a Subject, optionally stopping at a limit. ReadSheets returns null because the format has no
 * sheets.
 */
using System.Globalization;
using System.Text;
using CsvHelper;
using CsvHelper.Configuration;
using Valdatix.Companion.Declarations.Enums;
using Valdatix.Companion.Declarations.Interfaces;
using Valdatix.Companion.Declarations.Models;

namespace Valdatix.Companion.Services;

internal class CsvFileReader : IImportFileReader
{
    /// <summary>
    /// Every method builds its own StringReader over this text, so calls are independent and can
    /// come in any order.
    /// </summary>
    private readonly string m_fileContent;

    public CsvFileReader(string fileName)
    {
        m_fileContent = File.ReadAllText(fileName);
    }

    public FileFormat FileFormat => FileFormat.Csv;

    public List<ImportFileSheet>? ReadSheets()
    {
        return null;
    }

    public List<ImportFileHeader> ReadHeader(ImportFileSettings settings)
    {
        var list = new List<ImportFileHeader>();
        var row = 0;

        using var reader = new StringReader(m_fileContent);
        using var csv = new CsvReader(reader,
            new CsvConfiguration(CultureInfo.InvariantCulture)
            {
                Delimiter = settings.Separator,
                Encoding = Encoding.UTF8
            }, false);

        // Reads HeaderRow records and leaves the last one current. With HeaderRow 2, the second
        // record supplies the captions.
        while (row < settings.HeaderRow)
        {
            row++;
            csv.Read();
        }

        // Blank or whitespace-only cells are left out, but ColumnIndex keeps each caption's real
        // position. Captions in columns 0 and 2 with column 1 empty give indexes 0 and 2.
        for (var column = 0; column < csv.Parser.Record.Length; ++column)
        {
            var caption = csv.Parser.Record[column]?.Trim();
            if (!string.IsNullOrEmpty(caption))
            {
                list.Add(new ImportFileHeader
                {
                    ColumnIndex = column,
                    Caption = caption
                });
            }
        }

        return list;
    }

    public List<Subject> ReadData(ImportFileSettings settings, int? limit = null)
    {
        var list = new List<Subject>();
        var row = 0;

        using var reader = new StringReader(m_fileContent);
        // BadDataFound set to null turns off CsvHelper's bad-data callback, so a malformed field
        // such as a stray quote is read as-is instead of raising an error.
        using var csv = new CsvReader(reader,
            new CsvConfiguration(CultureInfo.InvariantCulture)
            {
                Delimiter = settings.Separator,
                BadDataFound = null
            }, false);

        while (csv.Read())
        {
            // Skips exactly as many records as ReadHeader reads, so data starts on the record
            // right after the header.
            if (row < settings.HeaderRow)
            {
                row++;
                continue;
            }

            list.Add(SubjectFactory.FromCsvRecord(csv.Parser.Record, settings));
            // The check runs after the add. A limit of 5 returns at most 5 subjects, and a limit
            // below 1 still returns the first data row.
            if (limit.HasValue && list.Count >= limit.Value)
            {
                break;
            }
        }

        return list;
    }
}
