/*
 * Checks that the reader chosen for a file reads CSV and Excel subject lists according to an
 * ImportFileSettings mapping. The mapping sets the field separator, the one-based row that holds
 * the captions, the format used to parse birth dates and, for workbooks, the sheet to read. Each
 * test writes a small file into a fresh Store folder and asks ImportFileReaderProvider for a
 * reader. It then compares the header captions and the parsed subjects against what was written.
 */
using NPOI.XSSF.UserModel;
using Valdatix.Companion.Declarations.Enums;
using Valdatix.Companion.Declarations.Models;
using Valdatix.Companion.Services;
using Xunit;

namespace Valdatix.Companion.Tests.Services;

public class ImportTests
{
    /// <summary>
    /// Fixes the four columns at indices 0 to 3 (id, name, birth date, other info), so only the
    /// separator, header row, date format and sheet vary between cases.
    /// </summary>
    private static ImportFileSettings Mapping(string separator, int headerRow, string dateFormat, ImportFileSheet sheet = null) => new()
    {
        Separator = separator, HeaderRow = headerRow, DateTimeFormat = dateFormat, Sheet = sheet,
        IdColumn = new ImportFileHeader { ColumnIndex = 0 }, NameColumn = new ImportFileHeader { ColumnIndex = 1 },
        DateOfBirthColumn = new ImportFileHeader { ColumnIndex = 2 }, OtherInfoColumn = new ImportFileHeader { ColumnIndex = 3 }
    };

    [Fact]
    public void Csv_HonoursSeparatorHeaderRowAndDateFormat()
    {
        var file = Path.Combine(Store.NewFolder(), "subjects.csv");
        // The first line is a title above the captions, so header row 2 counts from one. The "bad"
        // birth date in the A2 row can't be parsed with dd.MM.yyyy.
        File.WriteAllText(file, "exported by school\nID;Name;Born;Class\nA1;Smith;24.12.2015;3b\nA2;Jones, Ann;bad;4a\n");
        var reader = ImportFileReaderProvider.GetReader(file);
        var settings = Mapping(";", 2, "dd.MM.yyyy");

        Assert.Equal(FileFormat.Csv, reader.FileFormat);
        Assert.Equal(new[] { "ID", "Name", "Born", "Class" }, reader.ReadHeader(settings).Select(h => h.Caption));
        var subjects = reader.ReadData(settings);
        Assert.Equal(new[] { "A1", "A2" }, subjects.Select(s => s.Id));
        // The comma inside the name stays part of the field because ";" is the separator, and the
        // name column fills LastName.
        Assert.Equal("Jones, Ann", subjects[1].LastName);
        Assert.Equal(new DateTime(2015, 12, 24), subjects[0].DateOfBirth);
        // An unparsable date gives a null DateOfBirth instead of dropping the row.
        Assert.Null(subjects[1].DateOfBirth);
        // Passing 1 as the second argument yields a single subject out of the two data rows.
        Assert.Single(reader.ReadData(settings, 1));
        // With a comma as separator the A1 line has no comma, so it stays whole in the id column.
        // The A2 line splits at its comma instead. Assert.Single with a predicate needs exactly
        // one matching subject.
        Assert.Single(reader.ReadData(Mapping(",", 2, "dd.MM.yyyy")), s => s.Id == "A1;Smith;24.12.2015;3b");
    }

    [Fact]
    public void Excel_HonoursSheetHeaderRowAndDateFormat()
    {
        var file = Path.Combine(Store.NewFolder(), "subjects.xlsx");
        using (var workbook = new XSSFWorkbook())
        {
            // A first sheet named Other holds a decoy value, so correct results show that the
            // mapping's sheet is the one read.
            workbook.CreateSheet("Other").CreateRow(0).CreateCell(0).SetCellValue("not this");
            var sheet = workbook.CreateSheet("Class 3");
            // Row index 0 is a title and the captions sit at index 1, which is header row 2 in the
            // one-based mapping.
            sheet.CreateRow(0).CreateCell(0).SetCellValue("list of class 3");
            var header = sheet.CreateRow(1);
            string[] captions = { "ID", "Name", "Born", "Class" };
            for (var i = 0; i < captions.Length; i++) header.CreateCell(i).SetCellValue(captions[i]);
            var row = sheet.CreateRow(2);
            row.CreateCell(0).SetCellValue("B7");
            row.CreateCell(1).SetCellValue("Miller");
            // The birth date is stored as text, so it has to be parsed with the mapping's format.
            row.CreateCell(2).SetCellValue("2016-03-01");
            row.CreateCell(3).SetCellValue("3c");
            // Row index 3 stays empty and row index 4 holds only a native date cell. Two subjects
            // are expected, so the empty row is skipped and the lone date cell still makes a
            // subject.
            sheet.CreateRow(4).CreateCell(2).SetCellValue(new DateTime(2017, 5, 6));
            using var stream = File.Create(file);
            workbook.Write(stream);
        }

        var reader = ImportFileReaderProvider.GetReader(file);
        // ReadSheets lists the workbook's sheets, and the one named Class 3 goes into the
        // settings.
        var sheetInfo = reader.ReadSheets()!.Single(s => s.Name == "Class 3");
        var settings = Mapping(",", 2, "yyyy-MM-dd", sheetInfo);

        Assert.Equal(FileFormat.Excel, reader.FileFormat);
        Assert.Equal(new[] { "ID", "Name", "Born", "Class" }, reader.ReadHeader(settings).Select(h => h.Caption));
        var subjects = reader.ReadData(settings);
        Assert.Equal(2, subjects.Count);
        Assert.Equal(("B7", "Miller", "3c"), (subjects[0].Id, subjects[0].LastName, subjects[0].OtherInfo));
        Assert.Equal(new DateTime(2016, 3, 1), subjects[0].DateOfBirth);
        Assert.Equal(new DateTime(2017, 5, 6), subjects[1].DateOfBirth);
        Assert.True(subjects[0].IsImported);
        // With a format that doesn't match "2016-03-01" the text date becomes null. The native
        // date cell still reads as 6 May 2017, so it doesn't depend on the format string.
        Assert.Equal(new DateTime?[] { null, new DateTime(2017, 5, 6) },
            reader.ReadData(Mapping(",", 2, "dd.MM.yyyy", sheetInfo)).Select(s => s.DateOfBirth));
    }
}
