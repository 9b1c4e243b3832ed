/*
 * Tests the subject list serializers and the subject validator with one sample subject. The JSON
 * serializer is checked for an encrypted round trip and for reporting unreadable data through
 * ErrorOccurred. The CSV and Excel exports are compared cell by cell with the shared header and
 * row arrays. The validator test connects SubjectValidator to a minimal ISubjectService and
 * switches its mode between checks.
 */
using System.ComponentModel.DataAnnotations;
using System.Text;
using NPOI.XSSF.UserModel;
using Valdatix.Companion.Declarations;
using Valdatix.Companion.Declarations.Class;
using Valdatix.Companion.Declarations.Enums;
using Valdatix.Companion.Declarations.Interfaces;
using Valdatix.Companion.Declarations.Models;
using Valdatix.Companion.Translations;
using Valdatix.Companion.Utilities;
using Xunit;

namespace Valdatix.Companion.Tests.Declarations;

public class SubjectListTests
{
    /// <summary>
    /// Export column order; the expected row below follows the same order.
    /// </summary>
    private static readonly string[] m_headers =
    [
        Strings.ExportFileHeader_SubjectId, Strings.MainView_SubjectList_Header_LastName, Strings.MainView_SubjectList_Header_FirstName,
        Strings.MainView_SubjectList_Header_DateOfBirth, Strings.MainView_SubjectList_Header_OtherInfo, Strings.MainView_SubjectList_Header_Result,
        Strings.ExportFileHeader_TestDate, Strings.ExportFileHeader_Notes, Strings.ExportFileHeader_Screener,
        Strings.ExportFileHeader_ScreeningRight, Strings.ExportFileHeader_ScreeningLeft, Strings.ExportFileHeader_AudiometryRight,
        Strings.ExportFileHeader_AudiometryLeft, Strings.ExportFileHeader_PtaRight, Strings.ExportFileHeader_PtaLeft,
    ];

    // Screening Fail beside threshold Pass: the overall result is the screening's.
    private static Subject NewSubject(DateTime? dateOfBirth) => new()
    {
        Id = "S-1", LastName = "Doe", FirstName = "Jane", DateOfBirth = dateOfBirth, OtherInfo = "class 3b",
        ScreeningResult = ScreeningResult.Fail, ThresholdTestResult = ScreeningResult.Pass, Notes = "calm", Screener = "Kim",
    };

    /// <summary>
    /// The date of birth is in the yyyy-MM-dd form that the settings set; the test date and the six
    /// result columns stay empty for this sample.
    /// </summary>
    private static readonly string[] m_expectedRow = ["S-1", "Doe", "Jane", "1980-02-03", "class 3b", Strings.ScreeningResult_Fail, "", "calm", "Kim", "", "", "", "", "", ""];

    [Fact]
    public async Task JsonSerializer_EncryptsAndReadsBackSubjectList()
    {
        var subject = NewSubject(new DateTime(1980, 2, 3));
        var serializer = new JsonCollectionSerializer();

        var data = await serializer.Serialize([subject]);
        var read = Assert.Single(await serializer.Deserialize(data));

        // The last name must not appear in the bytes, so the output is not readable text.
        Assert.DoesNotContain("Doe", Encoding.UTF8.GetString(data));
        // UniqueId is compared too, so it must survive the round trip.
        Assert.Equal((subject.UniqueId, subject.Id, subject.LastName, subject.DateOfBirth, subject.OverallResult),
            (read.UniqueId, read.Id, read.LastName, read.DateOfBirth, read.OverallResult));
    }

    [Fact]
    public async Task JsonSerializer_UnreadableData_RaisesErrorAndYieldsNoSubjects()
    {
        var serializer = new JsonCollectionSerializer();
        Exception error = null;
        serializer.ErrorOccurred += (_, args) => error = args.GetException();

        // Unreadable bytes give an empty list; the error arrives only through ErrorOccurred.
        Assert.Empty(await serializer.Deserialize(Encoding.UTF8.GetBytes("not a subject list!")));
        Assert.NotNull(error);
    }

    [Fact]
    public async Task CsvExport_WritesHeaderThenSubjectRowInHeaderOrder()
    {
        var settings = new ImportFileSettings { Separator = ";", DateTimeFormat = "yyyy-MM-dd" };

        // A byte order mark, if one is written, is stripped before the rows are split on CRLF.
        var lines = Encoding.UTF8.GetString(await new CsvCollectionSerializer(settings).Serialize([NewSubject(new DateTime(1980, 2, 3))]))
            .TrimStart('\uFEFF').Split("\r\n", StringSplitOptions.RemoveEmptyEntries);

        Assert.Equal([string.Join(';', m_headers), string.Join(';', m_expectedRow)], lines);
    }

    [Fact]
    public async Task ExcelExport_WritesHeaderThenSubjectRowInHeaderOrder()
    {
        var data = await new ExcelCollectionSerializer(ImportFileSettings.GetDefault()).Serialize([NewSubject(null)]);

        var sheet = new XSSFWorkbook(new MemoryStream(data)).GetSheetAt(0);
        // Reads each cell as text; a missing cell counts as empty.
        string[] Row(int index) => Enumerable.Range(0, m_headers.Length).Select(i => sheet.GetRow(index).GetCell(i)?.StringCellValue ?? "").ToArray();

        Assert.Equal(m_headers, Row(0));
        // Column 3, the date of birth, is empty because this subject has none.
        Assert.Equal(m_expectedRow.Select((value, i) => i == 3 ? "" : value), Row(1));
        // Only the header and one subject row exist.
        Assert.Null(sheet.GetRow(2));
    }

    [Fact]
    public void Validator_RefusesIdOfAnotherSubjectAndDatesOutside150Years()
    {
        var held = NewSubject(null);
        SubjectValidator.Init(new SubjectList(held));

        // In this mode an id already held by the service is refused, and IsValid follows the
        // latest check.
        SubjectValidator.SetMode(false, null);
        Assert.Equal(Strings.Message_SubjectIdExists, EditorSubject.ValidateId("S-1", new ValidationContext(held))?.ErrorMessage);
        Assert.False(SubjectValidator.IsValid);
        Assert.Equal(ValidationResult.Success, EditorSubject.ValidateId("S-2", new ValidationContext(held)));
        Assert.True(SubjectValidator.IsValid);

        // With the held subject passed in, its own id S-1 is accepted again.
        SubjectValidator.SetMode(true, held);
        Assert.Equal(ValidationResult.Success, EditorSubject.ValidateId("S-1", new ValidationContext(held)));

        // Exactly 150 years before today passes; one day earlier, or any date after today, is an
        // error, and an error gives the error-background class.
        var editor = new EditorSubject(held) { DateOfBirth = DateTime.Today.AddYears(-150).AddDays(-1) };
        Assert.True(editor.HasError());
        Assert.Equal("error-background", editor.ErrorBackgroundClass);
        editor.DateOfBirth = DateTime.Today.AddYears(-150);
        Assert.False(editor.HasError());
        editor.DateOfBirth = DateTime.Today.AddDays(1);
        Assert.True(editor.HasError());
    }

    /// <summary>
    /// Only GetSubjects is implemented; any other call from the code under test throws and fails
    /// the test.
    /// </summary>
    private sealed class SubjectList(params Subject[] subjects) : ISubjectService
    {
        public IEnumerable<Subject> GetSubjects() => subjects;
        public Subject GetSubject(Guid guid) => throw new NotSupportedException();
        public Subject AddSubject(Subject subject) => throw new NotSupportedException();
        public Subject UpdateSubject(Subject subject) => throw new NotSupportedException();
        public bool DeleteSubject(Guid guid) => throw new NotSupportedException();
        public void DeleteAllSubjects() => throw new NotSupportedException();
    }
}
