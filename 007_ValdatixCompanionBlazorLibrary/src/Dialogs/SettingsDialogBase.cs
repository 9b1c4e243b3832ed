/*
 * Backs a settings dialog by showing the general settings' language by its native name, letting
 * the user pick an export directory with the file picker, and running a manual update check.
 * Changes are written straight into GeneralSettingsService.Settings, and each handler re-renders
 * through InvokeAsync after it changes state.
 */
using ElectronNET.API;
using Microsoft.AspNetCore.Components;
using Valdatix.Companion.Declarations.Interfaces;
using Valdatix.Companion.Services;
using Valdatix.Companion.Services.Settings;
using Valdatix.Companion.Services.Updates;
using System.Linq;

namespace Valdatix.Companion.BlazorLibrary.Dialogs;

public class SettingsDialogBase
    : DialogBase
{
    #region Properties

    #region Services

    [Inject]
    protected GeneralSettingsService GeneralSettingsService { get; set; }

    [Inject]
    protected IFilePickerService FilePickerService { get; set; }

    [Inject]
    protected AutomaticUpdateDataService UpdateDataService { get; set; }

    [Inject]
    protected AutomaticUpdateService UpdateService { get; set; }

    #endregion

    protected string SelectedLanguageName
    {
        get => GeneralSettingsService?.Settings?.Language?.NativeName;
        set
        {
            if (GeneralSettingsService is null)
            {
                return;
            }

            // The language is looked up by native name; if none matches, FirstOrDefault yields the
            // default value, which is then stored as the language.
            var settingsLanguage = LanguageProvider.Languages.FirstOrDefault(l => l.NativeName == value);
            GeneralSettingsService.Settings.Language = settingsLanguage;
        }
    }

    protected bool IsSearching { get; set; }

    protected bool HasSearchedManually { get; set; }

    #endregion

    #region Methods

    protected async void ChangeDownloadPath()
    {
        // The directory picker is used only when running under Electron; otherwise the export path
        // stays as it is.
        if (!HybridSupport.IsElectronActive)
        {
            return;
        }

        var directory = (await FilePickerService.PickDirectoryAsync(GeneralSettingsService.Settings.ExportDirectory)).FirstOrDefault();
        // If the first picked entry is empty or missing, the current export directory is kept.
        if (string.IsNullOrEmpty(directory))
        {
            return;
        }

        GeneralSettingsService.Settings.ExportDirectory = directory;
        await InvokeAsync(StateHasChanged);
    }

    protected async void SearchForUpdate()
    {
        IsSearching = true;
        // Renders the searching state before awaiting the check, so the view shows it during the
        // wait.
        await InvokeAsync(StateHasChanged);

        await UpdateService.CheckNow();

        IsSearching = false;
        HasSearchedManually = true;

        await InvokeAsync(StateHasChanged);
    }

    #endregion
}
