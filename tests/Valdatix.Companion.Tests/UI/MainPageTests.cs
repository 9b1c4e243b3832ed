/*
 * Runs UI tests against the main page as the app composes it, with MainLayout wrapping the Index
 * page over the services that Startup registers, and drives it only through rendered markup.
 * PageTestBase builds the service container in its constructor and renders the page lazily on
 * first access, so a test can seed services before anything appears. Its helpers find buttons,
 * icon buttons and labelled fields, retrying until they exist. MainPageTests then covers adding,
 * editing, deleting, paging and importing subjects.
 */
using AngleSharp.Dom;
using Bunit;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Valdatix.Companion.App;
using Valdatix.Companion.BlazorLibrary;
using Valdatix.Companion.Declarations;
using Valdatix.Companion.Declarations.Class;
using Valdatix.Companion.Declarations.Enums;
using Valdatix.Companion.Declarations.Interfaces;
using Valdatix.Companion.Declarations.Models;
using Valdatix.Companion.Services.Settings;
using Valdatix.Companion.Translations;
using Valdatix.Companion.Utilities;
using Xunit;
using IndexPage = Valdatix.Companion.BlazorLibrary.Pages.Index;

namespace Valdatix.Companion.Tests.UI;

/// <summary>The page as Program builds it (MainLayout around Index, services from Startup), driven through its markup.</summary>
public abstract class PageTestBase : IDisposable
{
    /// <summary>
    /// One temporary data folder is shared by every test instance and handed to Startup as the data
    /// location.
    /// </summary>
    private static readonly string DataDirectory = Path.Combine(Path.GetTempPath(), "companion-ui-tests");
    /// <summary>
    /// Captures the static credential source at construction so Dispose can put it back, undoing
    /// any change a test makes.
    /// </summary>
    private readonly Func<string, string?> m_credentialSource = CredentialProvider.Source;
    private IRenderedComponent<MainLayout>? m_page;

    protected PageTestBase()
    {
        // Loose mode makes JavaScript interop calls that no test has set up return default results
        // instead of throwing.
        Context.JSInterop.Mode = JSRuntimeMode.Loose;
        var settings = new Dictionary<string, string?> { ["UpdateService:Address"] = "http://127.0.0.1:9/" };
        // Entries from Settings are copied after the default update address, so an override with
        // the same key replaces it.
        foreach (var (key, value) in Settings)
        {
            settings[key] = value;
        }
        // Settings is read here, during base construction, so an override can rely only on state
        // that exists before the subclass constructor body runs.
        Startup.AddCompanionServices(Context.Services, new ConfigurationBuilder().AddInMemoryCollection(settings).Build(), DataDirectory);
    }

    protected virtual Dictionary<string, string?> Settings => new();

    /// <summary>Rendered on first use, so a test can prepare the services first.</summary>
    protected IRenderedComponent<MainLayout> Page => m_page ??= Context.Render<MainLayout>(p => p.Add(l => l.Body, (RenderFragment)(b =>
    {
        // The fragment places Index as MainLayout's Body, at sequence number 0.
        b.OpenComponent<IndexPage>(0);
        b.CloseComponent();
    })));

    protected BunitContext Context { get; } = new();

    protected T Service<T>() where T : notnull => Context.Services.GetRequiredService<T>();

    /// <summary>A button of an open dialog goes before a page button of the same text.</summary>
    protected IElement Button(string text) => WaitFor(() => Page.FindAll(".mat-dialog button").Concat(Page.FindAll("button"))
        .FirstOrDefault(b => b.TextContent.Trim() == text));

    /// <summary>
    /// Matches an icon by the aria-label in the button's inner HTML and does not wait; ElementAt
    /// throws while fewer than index + 1 matches exist, which is why callers wrap the click in
    /// WaitForAssertion.
    /// </summary>
    protected IElement IconButton(string icon, int index = 0) =>
        Page.FindAll("button.mat-icon-button").Where(b => b.InnerHtml.Contains($"aria-label=\"{icon}\"")).ElementAt(index);

    /// <summary>
    /// Opens the overflow menu, then waits for the list item whose trimmed text equals the given
    /// item and clicks it.
    /// </summary>
    protected void Menu(string item)
    {
        IconButton("more_vert").Click();
        WaitFor(() => Page.FindAll(".mat-list-item").FirstOrDefault(i => i.TextContent.Trim() == item)).Click();
    }

    /// <summary>
    /// The label text is matched by prefix, and the first input or select inside the matching label
    /// is returned; while none exists the lambda yields null and WaitFor retries.
    /// </summary>
    protected IElement Field(string label) => WaitFor(() => Page.FindAll("label")
        .FirstOrDefault(l => l.QuerySelector(".mat-field-label")?.TextContent.Trim().StartsWith(label) == true)?
        .QuerySelector("input, select"));

    protected IElement WaitFor(Func<IElement?> find)
    {
        IElement? element = null;
        // The assignment inside the assertion keeps the last lookup, and WaitForAssertion throws
        // on timeout, so the return is only reached with a non-null element.
        Page.WaitForAssertion(() => Assert.NotNull(element = find()));
        return element!;
    }

    /// <summary>
    /// Runs the change notification on the renderer's dispatcher; tests that add subjects straight
    /// through the service call it so the list re-renders.
    /// </summary>
    protected void Refresh() => Page.InvokeAsync(() => Service<AppState>().NotifySubjectListChanges());

    protected int Rows => Page.FindAll("tbody tr").Count;

    public virtual void Dispose()
    {
        Context.Dispose();
        CredentialProvider.Source = m_credentialSource;
    }
}

/// <summary>
/// Parallelization is turned off because these tests share static state: the credential source and
/// the data folder.
/// </summary>
[CollectionDefinition("UI", DisableParallelization = true)]
public class UiCollection
{
}

[Collection("UI")]
public class MainPageTests : PageTestBase
{
    [Fact]
    public void Start_ShowsAppBarDeviceButtonAndEmptyListWatermark()
    {
        Assert.Contains(ApplicationInfo.ApplicationName, Page.Find(".mat-app-bar").TextContent);
        Assert.NotNull(Button(Strings.DeviceConnection_ConnectDevice));
        Page.WaitForAssertion(() => Assert.Contains(Strings.MainView_Watermark_NoSubjects, Page.Markup));
    }

    [Fact]
    public void AddSubject_NeedsDataAndRefusesTakenId()
    {
        Button(Strings.MainView_AddNewSubjectButton_Content).Click();
        // Save stays disabled until an Id and a last name have been entered.
        Assert.True(Button(Strings.Common_Save).HasAttribute("disabled"));
        Field(Strings.MainView_SubjectList_Header_Id).Change("A-1");
        Field(Strings.MainView_SubjectList_Header_LastName).Change("Doe");
        Button(Strings.Common_Save).Click();
        Page.WaitForAssertion(() => Assert.Contains("Doe", Page.Find("tbody").TextContent));

        Button(Strings.MainView_AddNewSubjectButton_Content).Click();
        Field(Strings.MainView_SubjectList_Header_Id).Change("A-1");
        // Re-entering "A-1" must show the taken-Id message and keep Save disabled.
        Page.WaitForAssertion(() => Assert.Contains(Strings.Message_SubjectIdExists, Page.Markup));
        Assert.True(Button(Strings.Common_Save).HasAttribute("disabled"));
    }

    [Fact]
    public void EditSubject_SavesChangedFields()
    {
        Service<ISubjectService>().AddSubject(new Subject { Id = "E-1", LastName = "Old" });
        Refresh();
        Page.WaitForAssertion(() => IconButton("edit").Click());
        Assert.Contains(Strings.SubjectEditor_Header_EditSubject, Page.Markup);
        Field(Strings.MainView_SubjectList_Header_LastName).Change("New");
        Button(Strings.Common_Save).Click();

        Page.WaitForAssertion(() => Assert.Contains("New", Page.Find("tbody").TextContent));
        Assert.Equal("New", Service<ISubjectService>().GetSubjects().Single().LastName);
    }

    [Fact]
    public void DeleteSubject_OnlyAfterConfirmation()
    {
        Service<ISubjectService>().AddSubject(new Subject { Id = "D-1" });
        Refresh();
        Page.WaitForAssertion(() => IconButton("delete").Click());
        Button(Strings.Common_Cancel).Click();
        Page.WaitForAssertion(() => Assert.DoesNotContain(Strings.MainView_DeleteSubject_Warning, Page.Markup));
        Assert.Single(Service<ISubjectService>().GetSubjects());

        IconButton("delete").Click();
        Button(Strings.Common_Ok).Click();
        Page.WaitForAssertion(() => Assert.Contains(Strings.MainView_Watermark_NoSubjects, Page.Markup));
        Assert.Empty(Service<ISubjectService>().GetSubjects());
    }

    [Fact]
    public void SubjectList_Pages25AtATime()
    {
        // With 30 subjects and 25 per page, page 1 of 2 shows 25 rows and page 2 shows the
        // remaining 30 − 25 = 5.
        for (int i = 1; i <= 30; i++)
        {
            Service<ISubjectService>().AddSubject(new Subject { Id = $"P-{i}" });
        }
        Refresh();

        Page.WaitForAssertion(() => Assert.Equal(25, Rows));
        Assert.Contains(string.Format(Strings.MainView_SubjectList_Navigation_PageLabel, 1, 2), Page.Markup);
        IconButton("navigate_next").Click();
        Page.WaitForAssertion(() => Assert.Equal(5, Rows));
        Assert.Contains(string.Format(Strings.MainView_SubjectList_Navigation_PageLabel, 2, 2), Page.Markup);
    }

    [Theory]
    [InlineData(FileFormat.Csv, 6, "S-001", "2015-03-14")]
    [InlineData(FileFormat.Excel, 4, "X-101", "2013-04-02")]
    public void Import_ThroughDialogReplacesList(FileFormat format, int count, string firstId, string firstDateOfBirth)
    {
        // "OLD" is added first so the test can show that the import replaces the list rather than
        // appending to it.
        Service<ISubjectService>().AddSubject(new Subject { Id = "OLD" });
        Refresh();
        Service<ImportSettingsService>().Settings.FileFormat = format;

        Button(Strings.MainView_ImportSubjectsButton_Content).Click();
        // The import asks for confirmation before its options open.
        Button(Strings.Common_Yes).Click();
        // Only the CSV format has a separator field.
        if (format == FileFormat.Csv)
        {
            Field(Strings.ImportSubjectsView_Options_Label_Separator).Change(",");
        }
        Field(Strings.ImportSubjectsView_Options_Label_HeaderRow).Change("1");
        Field(Strings.ImportSubjectsView_Options_Label_DateTimeFormat).Change("MM/dd/yyyy");
        Field(Strings.MainView_SubjectList_Header_Id).Change("ID");
        Field(Strings.MainView_SubjectList_Header_LastName).Change("Last name");
        Field(Strings.MainView_SubjectList_Header_DateOfBirth).Change("Date of birth");
        // Waiting for the first Id to show up in the preview table ensures the column mapping has
        // taken effect before importing.
        Page.WaitForAssertion(() => Assert.Contains($"<td>{firstId}</td>", Page.Markup));
        Button(Strings.ImportSubjectsView_ImportButton_Content).Click();

        Page.WaitForAssertion(() =>
        {
            Assert.Empty(Page.FindAll(".mat-dialog"));
            Assert.Equal(count, Rows);
        }, TimeSpan.FromSeconds(10));
        var subjects = Service<ISubjectService>().GetSubjects().ToList();
        Assert.DoesNotContain(subjects, s => s.Id == "OLD");
        // The expected ISO date is parsed and compared with the DateOfBirth that was read through
        // the MM/dd/yyyy format.
        Assert.Equal(DateTime.Parse(firstDateOfBirth), subjects.Single(s => s.Id == firstId).DateOfBirth);
    }
}
