/*
 * Backs the About dialog: it injects the general settings service, opens a URL through the
 * operating system shell, and exposes a fixed list of library names to derived components.
 */
using System.Diagnostics;
using Microsoft.AspNetCore.Components;
using Valdatix.Companion.Services.Settings;
using Valdatix.Companion.Utilities;

namespace Valdatix.Companion.BlazorLibrary.Dialogs;

public class AboutDialogBase : DialogBase
{
    #region ● Injects

    [Inject] protected GeneralSettingsService GeneralSettingsService { get; set; } = null!;

    #endregion

    #region ● Methods

    protected void OpenHyperLink(string url)
    {
        // UseShellExecute hands the URL to the shell, which opens it with its default handler;
        // without it Process.Start would try to run the URL as an executable file.
        Process.Start(new ProcessStartInfo(url) { UseShellExecute = true });
    }

    #endregion

    protected readonly string[] ThirdPartyLibraries =
    {
        "CsvHelper",
        "ElectronNET.API",
        "IPNetwork2",
        "MatBlazor",
        "MudBlazor",
        "NPOI"
    };
}

public partial class AboutDialog
    : AboutDialogBase
{
}
