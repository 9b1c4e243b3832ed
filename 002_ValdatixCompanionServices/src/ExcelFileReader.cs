/*
 * Reads an Excel workbook with NPOI from bytes loaded once at construction, building a fresh
 * workbook from a new memory stream on every call. The file name chooses the reader: names ending
 * in XLS use the legacy binary workbook and all others the XML-based one. ReadSheets lists the
 * active sheet first. ReadHeader and ReadData use the sheet named in the settings, or else the
 * active sheet. They take captions from one row and convert the rows below it into Subject
 * records.
 */
using Valdatix.Companion.Declarations.Enums;
using Valdatix.Companion.Declarations.Interfaces;
using Valdatix.Companion.Declarations.Models;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;

namespace Valdatix.Companion.Services;

internal class ExcelFileReader : IImportFileReader
{
    private readonly string m_fileName;
    private readonly byte[] m_fileContent;

    public ExcelFileReader(string fileName)
    {
        m_fileName = fileName;
        m_fileContent = File.ReadAllBytes(fileName);
    }

    public FileFormat FileFormat => FileFormat.Excel;

    public List<ImportFileSheet> ReadSheets()
    {
        var list = new List<ImportFileSheet>();

        using var fileStream = new MemoryStream(m_fileContent);
        fileStream.Position = 0;
        var workbook = CreateWorkbook(fileStream);
        var sheet = workbook.GetSheetAt(workbook.ActiveSheetIndex);

        // The active sheet goes first and the loop skips it, so each sheet appears once. With
        // three sheets and the second one active, the indexes come out as 1, 0, 2.
        list.Add(new ImportFileSheet
        {
            Index = workbook.ActiveSheetIndex,
            Name = sheet.SheetName
        });

        for (var sheetNo = 0; sheetNo < workbook.NumberOfSheets; ++sheetNo)
        {
            if (sheetNo == workbook.ActiveSheetIndex)
            {
                continue;
            }

            sheet = workbook.GetSheetAt(sheetNo);

            list.Add(new ImportFileSheet
            {
                Index = sheetNo,
                Name = sheet.SheetName
            });
        }

        return list;
    }

    public List<ImportFileHeader> ReadHeader(ImportFileSettings settings)
    {
        var list = new List<ImportFileHeader>();

        using var fileStream = new MemoryStream(m_fileContent);
        fileStream.Position = 0;
        var workbook = CreateWorkbook(fileStream);
        // A null Sheet in the settings falls back to the sheet that was active when the workbook
        // was saved.
        var sheet = workbook.GetSheetAt(settings.Sheet?.Index ?? workbook.ActiveSheetIndex);
        // HeaderRow counts from 1 while NPOI rows count from 0, and the result is clamped to the
        // first six rows. HeaderRow 1 reads row 0, HeaderRow 10 reads row 5, and 0 or less reads
        // row 0.
        var firstRow = sheet.GetRow(Math.Clamp(settings.HeaderRow - 1, 0, 5));
        // NPOI returns null for a row that does not exist, which yields no captions. LastCellNum
        // is one past the last cell index, so it works directly as the loop bound.
        var cellCount = firstRow?.LastCellNum ?? 0;
        for (var column = 0; column < cellCount; ++column)
        {
            // A missing cell gives null and is skipped, but ColumnIndex keeps the real position,
            // so indexes can have gaps.
            var caption = firstRow?.GetCell(column)?.ToString()?.Trim();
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

        using var fileStream = new MemoryStream(m_fileContent);
        fileStream.Position = 0;
        var workbook = CreateWorkbook(fileStream);
        var sheet = workbook.GetSheetAt(settings.Sheet?.Index ?? workbook.ActiveSheetIndex);
        // Zero-based row HeaderRow is the row just below the 1-based header. Without a limit,
        // reading runs through LastRowNum inclusive. With HeaderRow 1 and limit 10, rows 1 to 10
        // are scanned, and skipped empty rows count toward those ten.
        var rowMax = limit is null ? sheet.LastRowNum + 1 : settings.HeaderRow + limit.Value;

        for (var row = settings.HeaderRow; row < rowMax; ++row)
        {
            var dataRow = sheet.GetRow(row);
            // Missing rows and rows whose cells all have blank text are skipped, not turned into
            // empty subjects.
            if (dataRow == null || dataRow.IsEmpty())
            {
                continue;
            }

            list.Add(SubjectFactory.FromExcelRecord(dataRow, settings));
        }

        return list;
    }

    private IWorkbook CreateWorkbook(Stream fileStream)
    {
        // The comparison ignores case, so "report.xls" uses HSSF, while "report.xlsx" ends in XLSX
        // rather than XLS and uses XSSF.
        return m_fileName.EndsWith("XLS", StringComparison.InvariantCultureIgnoreCase) ?
            new HSSFWorkbook(fileStream) : new XSSFWorkbook(fileStream);
    }
}
