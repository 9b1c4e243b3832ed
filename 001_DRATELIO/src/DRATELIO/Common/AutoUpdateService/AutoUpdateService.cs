/*
 * Queries an update service over HTTP, then downloads and checks update packages, reporting
 * failures through the ExceptionOccurred event instead of throwing them. CheckForUpdateAsync
 * serializes an UpdateRequest to JSON, POSTs it through GetRequest, and deserializes the reply
 * into an UpdateRequestResult. DownloadUpdate streams the file at that result's DownloadLink to
 * disk in 4096-byte chunks, raising progress after each chunk and completion at the end, and
 * deletes the file if anything fails. VerifyDownload then compares the file's computed hash with
 * the result's Sha256Hash. DownloadUpdate keeps its destination and token in fields that the
 * cleanup and completion helpers read, so two overlapping downloads on one instance share that
 * state.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Threading;
using System.Threading.Tasks;
using DRATELIO.Common.AutoUpdate.Common.Enums;
using DRATELIO.Common.AutoUpdate.Common.Models;
using DRATELIO.Common.AutoUpdate.Common.Utils;

namespace DRATELIO.Common.AutoUpdateService
{
    /// <summary>
    /// Deriving from HttpClient supplies the SendAsync and BaseAddress used by the update check.
    /// </summary>
    public class AutoUpdateService : HttpClient, IAutoUpdateService
    {
        /// <summary>
        /// Used only to deserialize replies; case-insensitive matching lets camelCase JSON bind to
        /// the model's properties.
        /// </summary>
        private readonly JsonSerializerOptions m_options = new JsonSerializerOptions
        {
            PropertyNameCaseInsensitive = true,
            Converters = { new VersionJsonConverter() }
        };

        /// <summary>
        /// Sent as the ApiKey header on every request built by GetRequest.
        /// </summary>
        private const string m_apiKey = "YOUR_API_KEY";
        /// <summary>
        /// Both fields are written by DownloadUpdate and read later by DeleteDownload and
        /// OnDownloadCompleted.
        /// </summary>
        private string m_downloadDestination;
        private CancellationToken m_cancellationToken;

        public event EventHandler<DownloadProgressChangedEventArgs> DownloadProgressChanged;
        public event EventHandler<DownloadCompletedEventArgs> DownloadCompleted;
        /// <summary>
        /// Errors from all three public operations arrive here rather than reaching the caller.
        /// </summary>
        public event EventHandler<Exception> ExceptionOccurred;

        public async Task<UpdateRequestResult> CheckForUpdateAsync(
            string productName,
            Version version,
            Environments environment,
            bool includeChildren = false)
        {
            // An empty group name leaves the request's ProductGroupName empty.
            return await CheckForUpdateAsync(string.Empty, productName, version, environment, includeChildren);
        }

        public async Task<UpdateRequestResult> CheckForUpdateAsync(
            string groupName,
            string productName,
            Version version,
            Environments environment,
            bool includeChildren)
        {
            // This runs outside the try, so a null version throws to the caller instead of raising
            // ExceptionOccurred; new Version(1, 2, 3) is sent as "1.2.3".
            var updateRequest = new UpdateRequest
            {
                ProductGroupName = groupName,
                ProductName = productName,
                Version = version.ToString(),
                Environment = environment,
                IncludeChildren = includeChildren
            };

            try
            {
                var response = await SendAsync(GetRequest(
                    "api/update",
                    JsonSerializer.Serialize(updateRequest)));

                // The body is read before the status check so that it can be carried in the
                // exception.
                var stringContent = await response.Content.ReadAsStringAsync();

                if (!response.IsSuccessStatusCode)
                {
                    // This is caught just below and routed to ExceptionOccurred like any other
                    // failure.
                    throw new UpdateCheckFailedException(response.StatusCode, stringContent);
                }

                return JsonSerializer.Deserialize<UpdateRequestResult>(stringContent, m_options);
            }
            catch (Exception exc)
            {
                RaiseException(exc);
                // Failure returns the same value as "no update", so callers need the event to tell
                // the two apart.
                return UpdateRequestResult.NoUpdate;
            }
        }

        private void RaiseException(Exception thrownException)
        {
            ExceptionOccurred?.Invoke(this, thrownException);
        }

        private HttpRequestMessage GetRequest(
            string endpoint,
            string stringContent)
        {
            // The relative endpoint is resolved against BaseAddress, and a base path without a
            // trailing slash loses its last segment; a null BaseAddress falls back to the fixed
            // service root.
            return new HttpRequestMessage(HttpMethod.Post, new Uri(BaseAddress ?? new Uri("https://update-service.example/"), endpoint))
            {
                Headers = { { "ApiKey", m_apiKey } },
                Content = new StringContent(stringContent, Encoding.UTF8, "application/json")
            };
        }

        public async void DownloadUpdate(
            UpdateRequestResult update,
            string destination,
            CancellationToken cancellationToken = default)
        {
            // These are set before the try so that the catch can delete the right file.
            m_downloadDestination = destination;
            m_cancellationToken = cancellationToken;

            try
            {
                // File.Create below fails if the target folder is missing.
                EnsureDirectory(destination);

                // create the request object
                var downloadRequest = WebRequest.Create(new Uri(update.DownloadLink));

                // use the webresponse for get request to the server
                var response = await downloadRequest.GetResponseAsync().ConfigureAwait(false);

                // This can be -1 when the server sends no length, and it is passed to progress
                // handlers unchanged.
                var length = response.ContentLength;
                var buffer = new byte[4096];
                long totalRead = 0;

                // use the web response stream
                using (var stream = response.GetResponseStream())
                {
                    // open the destination stream
                    using (Stream destinationStream = File.Create(destination))
                    {
                        int read;
                        // A read of zero ends the loop; a cancellation that surfaces as an
                        // exception goes to the catch, which removes the partial file.
                        while ((read = await stream.ReadAsync(buffer, 0, buffer.Length, cancellationToken)
                            .ConfigureAwait(false)) > 0)
                        {
                            // write to the destination stream
                            await destinationStream.WriteAsync(buffer, 0, read, m_cancellationToken)
                                .ConfigureAwait(false);

                            // track the total read
                            totalRead += read;

                            // report the progress
                            OnProgressChanged(totalRead, length);
                        }

                        // flush the destination stream
                        await destinationStream.FlushAsync().ConfigureAwait(false);

                        destinationStream.Dispose();

                        // report completed
                        OnDownloadCompleted();
                    }
                }
            }
            catch (Exception exc)
            {
                // Any file at the destination is deleted before handlers are told of the error,
                // even when the failure came before writing began.
                DeleteDownload();
                RaiseException(exc);
            }
        }

        /// <summary>
        /// A missing file or a null Sha256Hash throws inside the try, so the caller gets false plus
        /// an ExceptionOccurred event.
        /// </summary>
        public bool VerifyDownload(UpdateRequestResult update, string destination)
        {
            try
            {
                var actualHash = FileUtils.ComputeHash(destination);
                return update.Sha256Hash.Equals(actualHash);
            }
            catch (Exception exc)
            {
                RaiseException(exc);
                return false;
            }
        }

        private static void EnsureDirectory(string filePath)
        {
            var fInfo = new FileInfo(filePath);

            if (!fInfo.Directory.Exists)
            {
                fInfo.Directory.Create();
            }
        }

        private void DeleteDownload()
        {
            try
            {
                // Errors are swallowed so that cleanup never replaces the exception being
                // reported.
                File.Delete(m_downloadDestination);
            }
            catch
            {
            }
        }

    #region Events

        private void OnProgressChanged(long totalRead, long length)
        {
            DownloadProgressChanged?.Invoke(this, new DownloadProgressChangedEventArgs(totalRead, length));
        }

        private void OnDownloadCompleted()
        {
            // The cancelled flag is read from the token when the event fires, and the error
            // argument is always null.
            DownloadCompleted?.Invoke(this,
                new DownloadCompletedEventArgs(m_cancellationToken.IsCancellationRequested, null,
                    m_downloadDestination));
        }

    #endregion
    }
}
