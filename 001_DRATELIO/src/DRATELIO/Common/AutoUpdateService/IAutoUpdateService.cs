/*
 * Defines the update workflow: check for an update, download it, then verify it. DownloadUpdate
 * returns void, so callers learn of progress, completion and failure only through the three
 * events. Callers should wait for DownloadCompleted before calling VerifyDownload on the same
 * destination.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using DRATELIO.Common.AutoUpdate.Common.Enums;
using DRATELIO.Common.AutoUpdate.Common.Models;

namespace DRATELIO.Common.AutoUpdateService
{
    public interface IAutoUpdateService
    {
        event EventHandler<DownloadProgressChangedEventArgs> DownloadProgressChanged;
        event EventHandler<DownloadCompletedEventArgs> DownloadCompleted;
        event EventHandler<Exception> ExceptionOccurred;

        Task<UpdateRequestResult> CheckForUpdateAsync(
            string productName,
            Version version,
            Environments environment,
            bool includeChildren = false);

        Task<UpdateRequestResult> CheckForUpdateAsync(
            string groupName,
            string productName,
            Version version,
            Environments environment,
            bool includeChildren);

        /// <summary>
        /// The download outcome reaches callers only through DownloadProgressChanged,
        /// DownloadCompleted and ExceptionOccurred.
        /// </summary>
        void DownloadUpdate(
            UpdateRequestResult update,
            string destination,
            CancellationToken cancellationToken = default);

        bool VerifyDownload(UpdateRequestResult update, string destination);
    }
}
