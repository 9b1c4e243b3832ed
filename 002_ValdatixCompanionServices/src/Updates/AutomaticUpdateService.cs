/*
 * On each call to ExecuteAsync, decides whether to query the update service, reuse the stored
 * result or drop it, using a preview or release strategy chosen once at construction. The result
 * and the check time are written into the shared AutomaticUpdateDataService data. A found update
 * becomes a snackbar entry whose button raises UpdateInstallationRequested for a subscriber to
 * handle.
 */
using System;
using System.Threading.Tasks;
using DRATELIO.Common.AutoUpdate.Common.Enums;
using DRATELIO.Common.AutoUpdateService;
using Valdatix.Companion.Declarations.Models;
using Valdatix.Companion.Translations;
using Valdatix.Companion.Utilities;

namespace Valdatix.Companion.Services.Updates
{
    /// <summary>
    /// Checks for updates when the strategy says a check is due, keeps the answer in
    /// AutomaticUpdateDataService and announces a found update in the snackbar.
    /// </summary>
    public class AutomaticUpdateService
    {
        private readonly AutomaticUpdateDataService m_updateDataService;
        private readonly IAutoUpdateService m_autoUpdateService;
        private readonly SnackBarMessageService m_snackBarMessageService;
        private readonly AutomaticUpdateStrategy m_strategy;

        public AutomaticUpdateService(AutomaticUpdateDataService updateDataService,
            IAutoUpdateService autoUpdateService, SnackBarMessageService snackBarMessageService)
        {
            m_updateDataService = updateDataService;
            m_autoUpdateService = autoUpdateService;
            m_snackBarMessageService = snackBarMessageService;
            // Preview builds pair this strategy with the Development environment in CheckNow;
            // release builds pair it with Production.
            m_strategy = ApplicationInfo.IsPreview
                ? new PreviewAutomaticUpdateStrategy()
                : new ReleaseAutomaticUpdateStrategy();
        }

        public event Action UpdateInstallationRequested;

        public async Task ExecuteAsync()
        {
            var data = m_updateDataService.Data;
            if (!data.AutomaticCheckEnabled)
                return;
            // A due check replaces the stored result. Otherwise, a result the strategy no longer
            // keeps is cleared, and one still kept is reused without contacting the server.
            if (m_strategy.ShouldCheckToday(data.LastUpdateCheck))
                await CheckNow();
            else if (!m_strategy.ShouldKeepUpdate(data.LastUpdateCheck))
                data.AvailableUpdate = null;
            // A null result or one without an update shows nothing; the snackbar button calls
            // RaiseUpdateInstallationRequest.
            if (data.AvailableUpdate?.UpdateAvailable == true)
                m_snackBarMessageService.Add(Strings.UpdateService_UpdateNotification_Header,
                    Strings.UpdateService_UpdateNotification_ActionButton_Content, RaiseUpdateInstallationRequest);
        }

        public async Task CheckNow()
        {
            var result = await m_autoUpdateService.CheckForUpdateAsync(ApplicationInfo.ProductName,
                ApplicationInfo.AssemblyVersion,
                ApplicationInfo.IsPreview ? Environments.Development : Environments.Production);
            m_updateDataService.Data.AvailableUpdate = result;
            // These fields are written only after the request completes, so if the call throws,
            // neither the result nor the check time changes.
            m_updateDataService.Data.LastUpdateCheck = DateTime.Now;
        }

        public void RaiseUpdateInstallationRequest()
        {
            UpdateInstallationRequested?.Invoke();
        }
    }
}
