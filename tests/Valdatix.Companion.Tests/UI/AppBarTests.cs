/*
 * Drives the app bar in rendered bUnit pages: connecting a USB device, uploading and downloading
 * subjects, settings, the start-up update check, feedback and the about dialog. A LoopbackServer,
 * created on first use, answers both the update and the reporting service and records each
 * request's path, ApiKey header and body in m_requests. USB devices come from a temporary folder
 * named by the MEDIADEVICES_ROOT environment variable, which is process-wide state. The class
 * belongs to the UI collection, so its tests run one after another, and Dispose restores the
 * variable and deletes the folder.
 */
using System.Net;
using AngleSharp.Dom;
using Bunit;
using Valdatix.Companion.Declarations;
using Valdatix.Companion.Declarations.Enums;
using Valdatix.Companion.Declarations.Interfaces;
using Valdatix.Companion.Declarations.Models;
using Valdatix.Companion.Services.Settings;
using Valdatix.Companion.Services.Updates;
using Valdatix.Companion.Tests.Common;
using Valdatix.Companion.Translations;
using Valdatix.Companion.Utilities;
using Xunit;
using ILogger = DRATELIO.Common.Logging.Interface.ILogger;

namespace Valdatix.Companion.Tests.UI;

/// <summary>The app bar's jobs: the update and reporting services answer from a loopback server, USB devices from a stand-in folder.</summary>
[Collection("UI")]
public class AppBarTests : PageTestBase
{
    private const string UsbRootVariable = "MEDIADEVICES_ROOT";
    private readonly List<string> m_requests = new();
    /// <summary>
    /// The variable's earlier value is kept, so Dispose can put it back.
    /// </summary>
    private readonly string? m_usbRootBefore = Environment.GetEnvironmentVariable(UsbRootVariable);
    private readonly string m_usbRoot = Directory.CreateTempSubdirectory("companion-usb-").FullName;
    private LoopbackServer? m_server;
    /// <summary>
    /// The update endpoint's reply, which the start-up test replaces to announce an update.
    /// </summary>
    private string m_updateAnswer = """{"UpdateAvailable":false}""";

    /// <summary>
    /// Starts the server on first access. Requests are handled on another thread, so m_requests is
    /// locked while an entry is added.
    /// </summary>
    private LoopbackServer Server => m_server ??= new LoopbackServer(context =>
    {
        var path = context.Request.Url!.AbsolutePath;
        lock (m_requests)
        {
            // Each entry reads "path key body", which the tests match with StartsWith and
            // Contains.
            m_requests.Add($"{path} {context.Request.Headers["ApiKey"]} {new StreamReader(context.Request.InputStream).ReadToEnd()}");
        }
        // /api/update gets the JSON reply, and every other path, including the installer download,
        // gets the text "installer".
        LoopbackServer.Answer(context, path == "/api/update" ? m_updateAnswer : "installer");
    });

    /// <summary>
    /// Both service addresses point at the loopback server, and reporting uses the key ui-key that
    /// the feedback test looks for in its request.
    /// </summary>
    protected override Dictionary<string, string?> Settings => new()
    {
        ["UpdateService:Address"] = Server.Address.ToString(),
        ["ReportingService:Address"] = Server.Address.ToString(),
        ["ReportingService:ApiKey"] = "ui-key"
    };

    /// <summary>
    /// Returns the first dialog card containing the text, or null, so WaitFor can poll until it
    /// appears.
    /// </summary>
    private IElement? Card(string text) => Page.FindAll(".mat-dialog .mat-card").FirstOrDefault(c => c.TextContent.Contains(text));

    /// <summary>Clicks the enabled button, again if a render replaced it meanwhile.</summary>
    private void Press(string button) => Page.WaitForAssertion(() => Page.FindAll(".mat-dialog button").Concat(Page.FindAll("button"))
        .First(b => b.TextContent.Trim() == button && !b.HasAttribute("disabled")).Click());

    /// <summary>Plugs in a stand-in USB device and opens the device browser on its USB list.</summary>
    private IElement BrowseUsbDevice()
    {
        // The folder stands for one device, and its device.info gives the manufacturer and model
        // shown as "Example Screener".
        Directory.CreateDirectory(Path.Combine(m_usbRoot, "Device 1"));
        File.WriteAllText(Path.Combine(m_usbRoot, "Device 1", "device.info"), "Manufacturer=Example\nModel=Screener\nSerialNumber=SN1\n");
        Environment.SetEnvironmentVariable(UsbRootVariable, m_usbRoot);
        Button(Strings.DeviceConnection_ConnectDevice).Click();
        // Cards react to MouseUp rather than Click.
        WaitFor(() => Card(Strings.DeviceBrowser_ConnectionType_USB)).MouseUp();
        return WaitFor(() => Card("Example Screener"));
    }

    private void ConnectUsbDevice()
    {
        BrowseUsbDevice().MouseUp();
        // A check_circle icon in the dialog marks a successful connection.
        WaitFor(() => Page.FindAll(".mat-dialog svg[aria-label='check_circle']").FirstOrDefault());
        Button(Strings.Common_Close).Click();
    }

    private void AddSubject(string id)
    {
        // Adds the subject straight through the service, then re-renders so the page shows it.
        Service<ISubjectService>().AddSubject(new Subject { Id = id });
        Refresh();
    }

    [Fact]
    public void DeviceButton_ConnectsUsbDevice()
    {
        ConnectUsbDevice();

        Assert.NotNull(Button(Strings.Common_Upload));
        Assert.Equal("Example Screener", Service<IDeviceService>().Device?.Name);
    }

    [Fact]
    public void DeviceButton_ShowsErrorStateForUnreachableDevice()
    {
        var card = BrowseUsbDevice();
        // Removing the device folder after it was listed makes the connection attempt fail, giving
        // the cancel icon and no connected device.
        Directory.Delete(Path.Combine(m_usbRoot, "Device 1"), true);
        card.MouseUp();

        WaitFor(() => Page.FindAll(".mat-dialog svg[aria-label='cancel']").FirstOrDefault());
        Assert.Contains(Strings.DeviceBrowser_DeviceSearch_NoDeviceFound_USB_Description, Page.Markup);
        Assert.Null(Service<IDeviceService>().Device);
    }

    [Fact]
    public void Upload_RefusesEmptyListThenSendsSubjects()
    {
        ConnectUsbDevice();
        // With no subjects the upload is refused, and the message must be dismissed with OK before
        // going on.
        Press(Strings.Common_Upload);
        Page.WaitForAssertion(() => Assert.Contains(Strings.DeviceUpload_ErrorMessage_NoSubjects, Page.Markup));
        Button("OK").Click();

        AddSubject("U-1");
        Press(Strings.Common_Upload);
        Page.WaitForAssertion(() => Assert.Contains(string.Format(Strings.DeviceUpload_SuccessMessage, 1), Page.Markup), TimeSpan.FromSeconds(10));
        // The uploaded list lands somewhere under the USB root, and its folder is where a result
        // file is placed next.
        var subjectList = Assert.Single(Directory.GetFiles(m_usbRoot, Constants.SubjectListFileName, SearchOption.AllDirectories));

        // A GUID-named file next to the list stands for a result waiting on the device, so the
        // next upload is refused.
        File.WriteAllText(Path.Combine(Path.GetDirectoryName(subjectList)!, Guid.NewGuid().ToString()), "result");
        Press(Strings.Common_Upload);
        Page.WaitForAssertion(() => Assert.Contains(Strings.DeviceUpload_ErrorMessage_DataOnDevice, Page.Markup), TimeSpan.FromSeconds(10));
    }

    [Fact]
    public void Download_ReplacesListAfterSaveAndOffersExportFolder()
    {
        var settings = Service<GeneralSettingsService>().Settings;
        // The export folder is swapped for a temporary one, which is restored and deleted at the
        // end.
        var (exportDirectoryBefore, exportDirectory) = (settings.ExportDirectory, Directory.CreateTempSubdirectory("companion-export-").FullName);
        settings.ExportDirectory = exportDirectory;
        ConnectUsbDevice();
        // FROM-DEVICE is uploaded and LOCAL is only added locally afterwards. A list holding just
        // FROM-DEVICE after Download and Save shows that the device's list replaced the local one.
        AddSubject("FROM-DEVICE");
        Press(Strings.Common_Upload);
        Page.WaitForAssertion(() => Assert.Contains(string.Format(Strings.DeviceUpload_SuccessMessage, 1), Page.Markup), TimeSpan.FromSeconds(10));
        AddSubject("LOCAL");

        Press(Strings.Common_Download);
        Press(Strings.Common_Save);

        Page.WaitForAssertion(() => Assert.Contains(Strings.DeviceDownload_SuccessNotification_ActionButton_Content, Page.Markup), TimeSpan.FromSeconds(10));
        Assert.Equal(["FROM-DEVICE"], Service<ISubjectService>().GetSubjects().Select(s => s.Id));
        Assert.NotEmpty(Directory.GetFiles(exportDirectory, "*.csv", SearchOption.AllDirectories));
        settings.ExportDirectory = exportDirectoryBefore;
        Directory.Delete(exportDirectory, true);
    }

    [Fact]
    public void Settings_KeepLanguageAndSearchForUpdate()
    {
        Menu(Strings.SettingsView_Header);
        // Picking Deutsch stores the language at once, since a service loaded afresh from the
        // store reads German. The page is then switched back to English.
        WaitFor(() => Page.FindAll(".mat-dialog select").FirstOrDefault()).Change("Deutsch");
        var reloaded = new GeneralSettingsService(Service<DataStoreConfiguration>(), Service<ILogger>());
        Page.Find(".mat-dialog select").Change("English");

        Assert.Equal(Language.German, reloaded.Settings.Language.Language);
        Button(Strings.SettingsView_Update_SearchButton_Content).Click();
        Page.WaitForAssertion(() => Assert.Contains(Strings.SettingsView_Update_NoUpdateFound, Page.Markup), TimeSpan.FromSeconds(10));
        // The search button went to the loopback server's update endpoint.
        Assert.Contains(m_requests, r => r.StartsWith("/api/update"));
    }

    [Fact]
    public void StartUpCheck_AnnouncesUpdate_AndFailedShaCheckEndsInAlert()
    {
        // The reply announces version 99 with a download link on the loopback server. The test
        // expects the check of the downloaded file to fail and the alert to show.
        m_updateAnswer = $$"""{"UpdateAvailable":true,"Version":{"major":99,"minor":0,"build":0,"revision":0},"DownloadLink":"{{Server.Address}}setup","Sha256Hash":"{{new string('0', 64)}}"}""";
        var data = Service<AutomaticUpdateDataService>().Data;
        data.AutomaticCheckEnabled = true;
        // Enabling the check and clearing its last time lets the start-up check run and show its
        // notification.
        data.LastUpdateCheck = null;

        // The notification's action starts the download, which reaches the server as /setup.
        Button(Strings.UpdateService_UpdateNotification_ActionButton_Content).Click();

        Page.WaitForAssertion(() => Assert.Contains("Could not verify downloaded file", Page.Markup), TimeSpan.FromSeconds(10));
        Assert.Contains(m_requests, r => r.StartsWith("/setup"));
        // Clears the announced update, so it doesn't carry over to other tests that share the
        // store.
        data.AvailableUpdate = null;
    }

    [Fact]
    public void Feedback_NeedsStarsThenSendsRatingAndComment()
    {
        Menu(Strings.MainView_Menu_Feedback);
        // Send stays disabled until a star rating is chosen.
        Assert.True(Button(Strings.FeedbackView_SendButton_Content).HasAttribute("disabled"));

        // The fourth rating item gives the rating 4 that the request must carry.
        Page.FindAll(".mud-rating-item")[3].Click();
        Page.Find(".mat-dialog textarea").Input("Fine");
        Press(Strings.FeedbackView_SendButton_Content);

        Page.WaitForAssertion(() => Assert.Contains(Strings.FeedbackView_Message_Success, Page.Markup), TimeSpan.FromSeconds(10));
        Assert.Contains(m_requests, r => r.StartsWith("/api/analytics ui-key") && r.Contains("\"Rating\":\"4\"") && r.Contains("Fine"));
    }

    [Fact]
    public void About_ShowsVersionsAndSwitchesUsageStatistics()
    {
        Menu(Strings.MainView_Menu_About);
        var dialog = WaitFor(() => Page.FindAll(".mat-dialog").FirstOrDefault());
        Assert.Contains(ApplicationInfo.ProductVersion, dialog.TextContent);
        Assert.Contains(Strings.AboutView_Label_BuildNumber, dialog.TextContent);

        var settings = Service<GeneralSettingsService>().Settings;
        var allowed = settings.AllowsUsageStatistics;
        // The checkbox writes the setting straight through, and the second change restores the
        // value it had before.
        Page.Find(".mat-dialog input[type=checkbox]").Change(!allowed);
        Assert.Equal(!allowed, settings.AllowsUsageStatistics);
        Page.Find(".mat-dialog input[type=checkbox]").Change(allowed);
    }

    /// <summary>
    /// The base is disposed first. Then the server is stopped if it was started, the environment
    /// variable is restored and the USB folder is deleted.
    /// </summary>
    public override void Dispose()
    {
        base.Dispose();
        m_server?.Dispose();
        Environment.SetEnvironmentVariable(UsbRootVariable, m_usbRootBefore);
        Directory.Delete(m_usbRoot, true);
    }
}
