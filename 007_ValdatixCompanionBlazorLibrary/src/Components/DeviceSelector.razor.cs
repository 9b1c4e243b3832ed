/*
 * Lets the user move subjects between the local subject list and a connected device, in both
 * directions, and shows the result through dialogs, toasts and a snackbar. Both transfer methods
 * first check that a device is selected and then switch on the loading state. They do the device
 * work inside Task.Run, and each first asks CheckFileOwnerStatus whether the device's files may be
 * used. The loading flag is cleared once the background work has finished. AppState is shared with
 * the layout: it carries the loading flag and notifies the component of device changes.
 */
using MDeclarations = Valdatix.Companion.Declarations;
using Microsoft.AspNetCore.Components;
using Valdatix.Companion.Declarations.Enums;
using Valdatix.Companion.Declarations.Exceptions;
using Valdatix.Companion.Declarations.Interfaces;
using Valdatix.Companion.Declarations.Models;
using Valdatix.Companion.Services;
using Valdatix.Companion.Services.Updates;
using Valdatix.Companion.Utilities;
using DRATELIO.Common.Logging.Interface;
using MatBlazor;
using System.Diagnostics;

namespace Valdatix.Companion.BlazorLibrary.Components
{
    public partial class DeviceSelector
    {
        [Inject]
        public MDeclarations.AppState AppState { get; set; }

        [Inject]
        public IMatToaster Toaster { get; set; }

        [Inject]
        public IMatDialogService DialogService { get; set; }

        [Inject]
        public IDeviceService DeviceService { get; set; }

        [Inject]
        public ISubjectService SubjectService { get; set; }

        [Inject]
        public SubjectTransferService SubjectTransferService { get; set; }

        [Inject]
        public SnackBarMessageService SnackBarMessageService { get; set; }

        [Inject]
        public ILogger Logger { get; set; }

        [Inject]
        private ITracker Tracker { get; set; }

        [Inject]
        protected AutomaticUpdateService UpdateService { get; set; }

        private bool ShowDeviceBrowserDialog { get; set; } = false;

        private bool IsLoading { get; set; } = false;

        protected override void OnAfterRender(bool firstRender)
        {
            if (firstRender == false)
            {
                return;
            }

            // Subscribing only on the first render attaches the handler once per component
            // instance, so a device-property change never triggers more than one re-render from
            // this component.
            AppState.DeviceServicePropertyChanged += HandleDeviceServiceChanges;
        }

        /// <summary>
        /// The property name is ignored and any change re-renders. InvokeAsync moves the
        /// StateHasChanged call onto the component's dispatcher, so the handler still works when
        /// the event is raised from another thread.
        /// </summary>
        private void HandleDeviceServiceChanges(string property)
        {
            InvokeAsync(StateHasChanged);
        }

        private async Task UploadSubjects()
        {
            if (DeviceService.Device == null)
            {
                return;
            }

            // The subjects are copied into an array once. The emptiness check, the upload and the
            // Length used in the success toast and the tracking event therefore all see the same
            // set.
            Subject[] subjects = SubjectService.GetSubjects().ToArray();

            if (subjects.Any() == false)
            {
                await DialogService.AlertAsync(Translations.Strings.DeviceUpload_ErrorMessage_NoSubjects);
                return;
            }

            SetIsLoading(true);

            #nullable disable

            // The early returns inside this lambda only leave the background task. Execution still
            // continues to the SetIsLoading(false) call after the await, so the loading state is
            // cleared on every path.
            await Task.Run(async () =>
            {
                if (await CheckFileOwnerStatus() == false)
                {
                    return;
                }

                // The error callback sets this flag so that a failed upload shows only the
                // callback's specific message and not also the generic unknown-error alert below.
                bool error = false;

                // The subjects go through ResetScreeningResults before being sent to the device. A
                // true result means success. A false result without the callback having fired
                // falls through to the generic reconnect message.
                if (await SubjectTransferService.UploadSubjects(subjects.ResetScreeningResults(), DeviceService.Device, (exception) =>
                {
                    DeviceService.RefreshConnectionStatus();
                    error = true;

                    string errorMessage = "";
                    // Locked-device and device-data exceptions are shown with their own message
                    // only. Any other exception is logged and gets the reconnect hint appended.
                    if (exception is DeviceIsLockedException || exception is DeviceDataException)
                    {
                        errorMessage = exception.Message;
                    }
                    else
                    {
                        Logger.LogError(GetType(), "An error occured while trying to upload", exception);
                        errorMessage = $"{exception.Message} {Translations.Strings.DeviceService_Error_ReconnectHint}";
                    }

                    DialogService.AlertAsync(errorMessage);
                }))
                {
                    Toaster.Add(string.Format(Translations.Strings.DeviceUpload_SuccessMessage, subjects.Length));
                    Tracker.TrackEvent("UPLOAD", $"{DeviceService.Device.TransferType}", null, subjects.Length);
                }
                else if (error == false)
                {
                    DeviceService.RefreshConnectionStatus();
                    await DialogService.AlertAsync(Translations.Strings.DeviceUpload_ErrorMessage_Unknown + " " + Translations.Strings.DeviceService_Error_ReconnectHint);
                }
            });

            #nullable restore

            SetIsLoading(false);
        }

        private async Task DownloadSubjects()
        {
            if (DeviceService.Device == null)
            {
                return;
            }

            SetIsLoading(true);

            // Declared outside Task.Run so the path returned by the download is still available
            // after the background work, where it decides whether the snackbar is shown.
            string exportPath = string.Empty;

            #nullable disable

            await Task.Run(async () =>
            {
                try
                {
                    if (await CheckFileOwnerStatus() == false)
                    {
                        return;
                    }

                    // The device's file list is read first and used only as an emptiness check.
                    // When it is empty, no download is attempted and the user is told there are no
                    // subjects.
                    var iDs = (await DeviceService.Device.GetFiles((exception) =>
                    {
                        DialogService.AlertAsync(exception.Message);
                        return;
                    })).ToArray();

                    if (iDs.Any() == false)
                    {
                        // The loading state is cleared before the alert is awaited, so the busy
                        // indicator does not stay on while the dialog is open. It is cleared again
                        // after Task.Run.
                        SetIsLoading(false);

                        await DialogService.AlertAsync(Translations.Strings.DeviceDownload_ErrorMessage_NoSubjects);
                        return;
                    }

                    bool error = false;

                    (var downloadedSubjects, exportPath) = await SubjectTransferService.DownloadSubjects(DeviceService.Device, async (exception) =>
                    {
                        error = true;

                        string errorMessage = "";

                        // An IOException means the export location could not be found. An
                        // outdated-version exception shows a dialog offering the install button
                        // and then raises the update installation request.
                        if (exception is IOException)
                        {
                            await DialogService.AlertAsync(Translations.Strings.DeviceService_Error_ExportPathNotFound);
                            return;
                        }
                        else if (exception is OutdatedVersionException)
                        {
                            await DialogService.AskAsync(exception.Message, new[] { Translations.Strings.SettingsView_Update_InstallUpdateButton_Content });
                            UpdateService.RaiseUpdateInstallationRequest();
                            return;
                        }
                        else
                        {
                            errorMessage = $"{exception.Message} {Translations.Strings.DeviceService_Error_ReconnectHint}";
                        }

                        await DialogService.AlertAsync(errorMessage);
                    });

                    Subject[] subjects = downloadedSubjects.ToArray();

                    // A callback error has already shown its own message. So the no-subjects alert
                    // appears only for an empty result without an error, and any error stops
                    // before tracking or the local list is changed.
                    if (subjects.Any() == false && error == false)
                    {
                        await DialogService.AlertAsync(Translations.Strings.DeviceDownload_ErrorMessage_NoSubjects);
                        return;
                    }

                    if (error)
                    {
                        return;
                    }

                    Tracker.TrackEvent("DOWNLOAD", $"{DeviceService.Device.TransferType}", null, subjects.Length);

                    foreach (Subject subject in subjects)
                    {
                        // One TESTRESULT event is tracked per downloaded subject, keyed by its
                        // overall result, with the test count as its value. The count is null when
                        // Tests is null.
                        Tracker.TrackEvent("TESTRESULT", $"{subject.OverallResult}", null, subject.Tests?.Count());
                    }

                    // Confirmation is asked only when local subjects already exist. For example,
                    // with 3 local subjects and 5 downloaded, the prompt shows 5, and any answer
                    // other than Save keeps the 3. With no local subjects, the download replaces
                    // the list without asking.
                    if (SubjectService.GetSubjects().Any() && await DialogService.AskAsync(string.Format(Translations.Strings.DeviceDownload_SuccessMessage, subjects.Length), DialogButton.Save) != DialogResult.Save)
                    {
                        return;
                    }

                    // The local list is replaced rather than merged: all subjects are deleted,
                    // each downloaded one is added, and AppState then announces the change.
                    SubjectService.DeleteAllSubjects();

                    foreach (Subject subject in subjects)
                    {
                        SubjectService.AddSubject(subject);
                    }

                    AppState.NotifySubjectListChanges();
                }
                catch (Exception ex)
                {
                    // Any exception not handled by a callback refreshes the connection status, is
                    // logged, and is shown with the reconnect hint.
                    DeviceService.RefreshConnectionStatus();
                    Logger.LogError(GetType(), "An error occured trying to download subjects", ex);
                    await DialogService.AlertAsync($"{ex.Message} {Translations.Strings.DeviceService_Error_ReconnectHint}");
                }
            });

            #nullable restore

            SetIsLoading(false);

            // The snackbar appears only when the download reported an export path. Its action
            // opens that path through the operating-system shell.
            if (string.IsNullOrEmpty(exportPath) == false)
            {
                SnackBarMessageService.Add(Translations.Strings.DeviceDownload_SuccessNotification_Header,
                                           Translations.Strings.DeviceDownload_SuccessNotification_ActionButton_Content,
                                           () =>
                                           {
                                               Process.Start(new ProcessStartInfo { FileName = exportPath, UseShellExecute = true });
                                           });
            }
        }

        /// <summary>
        /// Returns false, after showing an alert, when the lock-file owner cannot be read or the
        /// owner is Mobile. Returns true when the owner is Desktop and for any other FileOwner
        /// value.
        /// </summary>
        private async Task<bool> CheckFileOwnerStatus()
        {
            Exception exception = null;

            // The error callback only records the exception. It is checked right after the call,
            // and the switch below is reached only if no exception was recorded.
            var serialNumberFileOwner = await DeviceService.Device.GetLockFileOwner(ex => { exception = ex; });

            if (exception is not null)
            {
                Logger.LogError(GetType(), "The file owner cannot be defined", exception);
                await DialogService.AlertAsync(Translations.Strings.DeviceService_Error_ReadingFilesFailed);
                return false;
            }

            switch (serialNumberFileOwner)
            {
                case FileOwner.Mobile:
                    await DialogService.AlertAsync(Translations.Strings.DeviceTransfer_ErrorMessage_DeviceIsInUse);
                    return false;
                case FileOwner.Desktop:
                    return true;
            }
            return true;
        }

        private void SetIsLoading(bool isLoading)
        {
            IsLoading = isLoading;

            // For MainLayout
            AppState.SetIsLoading(isLoading);

            // InvokeAsync is used because this method is also called from inside Task.Run, off the
            // component's dispatcher.
            InvokeAsync(StateHasChanged);
        }
    }
}
