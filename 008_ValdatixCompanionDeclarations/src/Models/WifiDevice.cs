/*
 * Wraps FluentFTP for a device reached by IP address. Each operation opens its own client with the
 * configured credentials and port, connects, runs one step and disposes the client, so no
 * connection outlives a call. Failures are logged, passed to the caller's callback and turned into
 * a fallback value (false, null or an empty list). Upload counts only FtpStatus.Success as
 * success. The file listing keeps only file entries, turns them into names, and is materialized
 * with ToList before the client is disposed; its errors reach the caller wrapped in
 * FetchFilesException.
 */
using System.Net;
using DRATELIO.Common.Logging.Interface;
using FluentFTP;
using Valdatix.Companion.Declarations.Class;
using Valdatix.Companion.Declarations.Enums;
using Valdatix.Companion.Declarations.Exceptions;
using Valdatix.Companion.Declarations.Interfaces;
using Valdatix.Companion.Translations;

namespace Valdatix.Companion.Declarations.Models
{
    /// <summary>
    /// Provides a connection to transfer data to and from the device's app over FTP (Wi-Fi).
    /// </summary>
    public class WifiDevice : DeviceBase, IDevice
    {
        private readonly FtpAddress m_ftpAddress;

        public WifiDevice(IPAddress ipAddress, ILogger logger)
        {
            Logger = logger;
            // The address text from IPAddress.ToString serves as the display name and, with the
            // Wi-Fi prefix, as the identifier.
            m_ftpAddress = new FtpAddress(ipAddress.ToString());
            Name = m_ftpAddress.IpAddress;

            SetIdentifier(m_ftpAddress.IpAddress, Strings.DeviceIdentifier_Prefix_WifiDevice);
        }

        /// <inheritdoc />
        public override TransferType TransferType => TransferType.Ftp;

        /// <inheritdoc />
        public override string Name { get; }

        /// <inheritdoc />
        public override ILogger Logger { get; }

        /// <inheritdoc />
        public override Task<bool> Upload(byte[] data, string targetFileName, Action<Exception> exceptionCallback) =>
            Run(async client => await client.UploadBytes(data, targetFileName, FtpRemoteExists.Overwrite) == FtpStatus.Success,
                false, "Error while trying to upload data to the device", exceptionCallback);

        /// <inheritdoc />
        public override Task<byte[]?> Download(string requestedFileName, Action<Exception> exceptionCallback) =>
            Run<byte[]?>(client => client.DownloadBytes(requestedFileName, CancellationToken.None),
                null, "Error while trying to download data from the device", exceptionCallback);

        /// <inheritdoc />
        public override Task<bool> DeleteFile(string fileName, Action<Exception> exceptionCallback) =>
            Run(async client =>
            {
                // Reaching the next line means the delete did not throw, which is the only success
                // signal this step has.
                await client.DeleteFile(fileName);
                return true;
            }, false, "Error while trying to delete a file from the device", exceptionCallback);

        /// <inheritdoc />
        public override Task<IEnumerable<string>> GetFiles(Action<Exception> exceptionCallback) =>
            Run(async client => (await client.GetListing()).Where(item => item.Type == FtpObjectType.File).Select(item => item.Name).ToList().AsEnumerable(),
                Enumerable.Empty<string>(), "Error while trying to retrieve all files from the device",
                exception => exceptionCallback.Invoke(new FetchFilesException(exception)));

        /// <summary>
        /// Checks whether the device's FTP server accepts the program's credentials.
        /// </summary>
        public bool CheckConnection()
        {
            try
            {
                // The synchronous client blocks the calling thread while it connects; any failure,
                // such as an unreachable host or rejected credentials, yields false.
                using var client = new FtpClient(m_ftpAddress.IpAddress, CredentialProvider.Get(Credential.FtpUsername), CredentialProvider.Get(Credential.FtpPassword), FtpAddress.Port);
                client.Connect();
                return client.IsConnected;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Runs one action on a fresh FTP session; errors are logged, passed to the callback and answered with
        /// <paramref name="failedResult"/>.
        /// </summary>
        private async Task<T> Run<T>(Func<AsyncFtpClient, Task<T>> action, T failedResult, string errorMessage, Action<Exception> exceptionCallback)
        {
            try
            {
                // Credentials are looked up on every call, so a changed CredentialProvider.Source
                // takes effect on the next operation.
                await using var client = new AsyncFtpClient(m_ftpAddress.IpAddress, CredentialProvider.Get(Credential.FtpUsername), CredentialProvider.Get(Credential.FtpPassword), FtpAddress.Port);
                await client.Connect();
                // The action is awaited inside the using scope, so the client stays connected
                // until the action, including any listing it materializes, finishes.
                return await action(client);
            }
            catch (Exception exception)
            {
                Logger.LogError(GetType(), errorMessage, exception);
                // The raw exception goes to the callback; GetFiles supplies a callback that wraps
                // it in FetchFilesException first.
                exceptionCallback.Invoke(exception);
                return failedResult;
            }
        }
    }
}
