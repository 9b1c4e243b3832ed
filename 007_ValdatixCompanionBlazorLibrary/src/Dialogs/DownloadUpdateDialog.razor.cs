/*
 * Shows the download progress of an update and, on success, starts the downloaded installer and
 * quits the application. OnDialogOpened subscribes three handlers to IAutoUpdateService and starts
 * InitializeDownloadProcessAsync. That method either reuses a verified file already on disk or
 * empties the download directory and starts a new download. Progress events update the bar,
 * completion verifies the file and hands it to CleanUpAndClose, and errors go to
 * CleanUpAndCloseWithError, which logs them and shows an alert. Both paths unsubscribe through
 * CleanUp, so the next opening does not add the handlers a second time.
 */
using System;
using System.Diagnostics;
using System.IO;
using DRATELIO.Common.AutoUpdate.Common.Models;
using DRATELIO.Common.AutoUpdateService;
using DRATELIO.Common.Logging.Interface;
using MatBlazor;
using Microsoft.AspNetCore.Components;
using Valdatix.Companion.Services.Updates;
using Valdatix.Companion.Utilities;
using ElectronNET.API;
using Microsoft.AspNetCore.Components.Rendering;
using Valdatix.Companion.Translations;

namespace Valdatix.Companion.BlazorLibrary.Dialogs;

public class DownloadUpdateDialogBase : DialogBase
{
    #region ● Injects

    [Inject] protected AutomaticUpdateDataService UpdateDataService { get; set; } = null!;
    [Inject] protected IAutoUpdateService AutoUpdateService { get; set; } = null!;
    [Inject] protected ILogger Logger { get; set; } = null!;
    [Inject] protected IMatDialogService DialogService { get; set; } = null!;

    #endregion

    #region ● Properties

    /// <summary>
    /// While true, the bar is indeterminate; the first progress event sets it to false.
    /// </summary>
    protected bool IsInitializing { get; set; } = false;
    /// <summary>
    /// A fraction from 0.0 to 1.0. A progress percentage of 42 becomes 0.42, and the title
    /// multiplies it back to 42.
    /// </summary>
    protected double DownloadProgress { get; set; } = 0.0;

    #endregion

    protected override void OnDialogOpened()
    {
        IsInitializing = true;
        DownloadProgress = 0.0;
        StateHasChanged();
        // The handlers are attached before the download starts, so no early event is missed. Only
        // CleanUp removes them.
        AutoUpdateService.DownloadProgressChanged += OnDownloadProgressChanged;
        AutoUpdateService.DownloadCompleted += OnDownloadCompleted;
        AutoUpdateService.ExceptionOccurred += OnException;
        InitializeDownloadProcessAsync();
    }

    private async void InitializeDownloadProcessAsync()
    {
        await Task.Run(() =>
        {
            // Precondition: UpdateDataService must already hold an available update; the value is
            // read without a null check.
            UpdateRequestResult update = UpdateDataService.Data.AvailableUpdate!;
            // The path has the form DownloadDirectory/<version>/<ApplicationName> Setup.exe on
            // Windows, and the same with .dmg elsewhere.
            string downloadPath = Path.Combine(UpdateDataService.Data.DownloadDirectory,
                $"{update.Version}",
                ApplicationInfo.ApplicationName + " Setup." + (OsInformation.IsWindows ? "exe" : "dmg"));
            // A file that is already present and passes verification skips the download. The
            // completion handler is called with this dialog as sender, so it does not verify the
            // file again.
            if (File.Exists(downloadPath) && AutoUpdateService.VerifyDownload(update, downloadPath))
            {
                OnDownloadCompleted(this, new DownloadCompletedEventArgs(false, null, downloadPath));
                return;
            }

            // Otherwise every file and version folder in the download directory is deleted before
            // the new download starts.
            DeleteDirectoryContents(UpdateDataService.Data.DownloadDirectory);
            AutoUpdateService.DownloadUpdate(update, downloadPath);
        });
    }

    private void OnDownloadProgressChanged(object? e, DownloadProgressChangedEventArgs args)
    {
        IsInitializing = false;
        DownloadProgress = args.ProgressPercentage / 100.0;
        // Progress events may arrive off the UI thread, so rendering is requested through
        // InvokeAsync.
        InvokeAsync(StateHasChanged);
    }

    private void OnDownloadCompleted(object? sender, DownloadCompletedEventArgs args)
    {
        try
        {
            // Completion events from the service are verified here; the direct call for an
            // existing file passes this dialog as sender and was verified before.
            if (sender is not DownloadUpdateDialogBase)
            {
                IsInitializing = true;
                DownloadProgress = 0.0;
                if (!AutoUpdateService.VerifyDownload(UpdateDataService.Data.AvailableUpdate!, args.Location))
                {
                    throw new Exception("Could not verify downloaded file");
                }
            }

            // An error carried in the event args is rethrown, so it takes the same catch path as a
            // failed verification.
            if (args.Error != null)
            {
                throw args.Error;
            }

            CleanUpAndClose(args.Location);
        }
        catch (Exception e)
        {
            CleanUpAndCloseWithError(e);
        }
    }

    private void OnException(object? e, Exception exception)
    {
        CleanUpAndCloseWithError(exception);
    }

    /// <summary>
    /// With a path, the installer is started through the shell. The app then quits through Electron
    /// when Electron is active, or ends the process with exit code 0 otherwise. Without a path, it
    /// only unsubscribes and closes.
    /// </summary>
    private void CleanUpAndClose(string? updateToLaunch = null)
    {
        CleanUp();
        InvokeAsync(Close);
        if (!string.IsNullOrEmpty(updateToLaunch))
        {
            Process.Start(new ProcessStartInfo {FileName = updateToLaunch, UseShellExecute = true});
            if (HybridSupport.IsElectronActive)
            {
                Electron.App.Quit();
            }
            else
            {
                Environment.Exit(0);
            }
        }
    }

    private void CleanUpAndCloseWithError(Exception exception)
    {
        Logger.LogError(GetType(), "An error occurred trying to download the update", exception);
        CleanUp();
        InvokeAsync(() =>
        {
            Close();
            DialogService.AlertAsync("Something went wrong trying to download the update: " + exception.Message);
        });
    }

    private void CleanUp()
    {
        AutoUpdateService.DownloadProgressChanged -= OnDownloadProgressChanged;
        AutoUpdateService.DownloadCompleted -= OnDownloadCompleted;
        AutoUpdateService.ExceptionOccurred -= OnException;
    }

    /// <summary>
    /// Deletes all files and, recursively, all subdirectories, but keeps the directory itself. A
    /// directory that doesn't exist is left alone.
    /// </summary>
    private static void DeleteDirectoryContents(string directory)
    {
        DirectoryInfo dirInfo = new(directory);
        if (!dirInfo.Exists)
        {
            return;
        }

        foreach (FileInfo file in dirInfo.EnumerateFiles())
        {
            file.Delete();
        }

        foreach (DirectoryInfo subdirInfo in dirInfo.EnumerateDirectories())
        {
            subdirInfo.Delete(true);
        }
    }
}

/// <summary>
/// A class for displaying the application update.
/// </summary>
public partial class DownloadUpdateDialog : DownloadUpdateDialogBase
{
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MatDialog>(0);
        // With CanBeClosed false, the dialog stays open until the download flow closes it.
        builder.AddAttribute(1, "CanBeClosed", false);
        builder.AddAttribute(2, "IsOpen", ShowDialog);
        builder.AddAttribute(3, "IsOpenChanged",
            EventCallback.Factory.Create<bool>(this, new Action<bool>(value => { ShowDialog = value; })));
        builder.AddAttribute(4, "ChildContent", (RenderFragment)(dialog =>
        {
            dialog.OpenComponent<MatDialogTitle>(5);
            dialog.AddAttribute(6, "Style", "margin-left: 12px; padding-left: 0; min-width: 650px;");
            dialog.AddAttribute(7, "ChildContent", (RenderFragment)(title =>
            {
                // The title shows the whole percent, cut off by the int cast: 0.427 shows as 42.
                title.AddContent(8, string.Format(Strings.DownloadUpdateView_Header, (int)(DownloadProgress * 100)));
            }));
            dialog.CloseComponent();

            dialog.OpenComponent<MatDialogContent>(9);
            dialog.AddAttribute(10, "Style", "margin-left: 12px; margin-right: 12px; padding-left: 0; padding-right: 0;");
            dialog.AddAttribute(11, "ChildContent", (RenderFragment)(content =>
            {
                content.OpenComponent<MatProgressBar>(12);
                content.AddAttribute(13, "IsIndeterminate", IsInitializing);
                content.AddAttribute(14, "IsIndeterminateChanged",
                    EventCallback.Factory.Create<bool>(this, new Action<bool>(value => { IsInitializing = value; })));
                content.AddAttribute(15, "Progress", DownloadProgress);
                content.AddAttribute(16, "ProgressChanged",
                    EventCallback.Factory.Create<double>(this, new Action<double>(value => { DownloadProgress = value; })));
                content.CloseComponent();

                content.AddMarkupContent(17, "<br>");

                content.OpenComponent<MatBody2>(18);
                content.AddAttribute(19, "ChildContent", (RenderFragment)(body =>
                {
                    body.AddContent(20, Strings.DownloadUpdateView_Footer);
                }));
                content.CloseComponent();
            }));
            dialog.CloseComponent();
        }));
        builder.CloseComponent();
    }
}
