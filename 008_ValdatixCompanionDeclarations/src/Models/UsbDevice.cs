/*
 * Wraps a MediaDevices MediaDevice to upload, download, delete and list files in a fixed app
 * folder on the first drive of a USB device. The constructor connects at once to read the name and
 * serial number. Connect must succeed before any file operation, because it sets m_isConnected and
 * caches the root directory that GetOrCreateAppDir uses. Each file operation runs via Task.Run and
 * resolves the app folder again. Failures are logged and passed to the callback, and the operation
 * returns false, null or an empty list instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Valdatix.Companion.Declarations.Enums;
using Valdatix.Companion.Declarations.Interfaces;
using Valdatix.Companion.Translations;
using DRATELIO.Common.Logging.Interface;
using MediaDevices;

namespace Valdatix.Companion.Declarations.Models
{
    /// <summary>
    /// Provides a connection to transfer data to and from an usb device.
    /// </summary>
    public class UsbDevice : DeviceBase, IDevice
    {
        /// <summary>
        /// Relative to the drive root; it is passed whole to CreateSubdirectory.
        /// </summary>
        private const string m_appDir = @"Android\data\biz.dratelio.easyTone\files";
        /// <summary>
        /// Gates every file operation; only Connect sets it true and Disconnect clears it.
        /// </summary>
        private bool m_isConnected;
        private MediaDirectoryInfo? m_rootDir;
        private readonly MediaDevice m_mediaDevice;

        /// <summary>
        /// Initializes a new instance of the <see cref="UsbDevice"/> class.
        /// </summary>
        /// <param name="mediaDevice"><see cref="MediaDevice"/> that is used for communication.</param>
        /// <param name="logger">Logger to log messages.</param>
        public UsbDevice(MediaDevice mediaDevice, ILogger logger)
        {
            Logger = logger;

            // Initialize media device.
            // Note: Some custom properties may not be available until this connection is established.
            m_mediaDevice = mediaDevice;
            // Connecting here makes the device properties read below available.
            m_mediaDevice.Connect();

            // Trim drops the joining space when the manufacturer or model is empty; for example ""
            // + " " + "X" becomes "X".
            Name = (m_mediaDevice.Manufacturer + " " + m_mediaDevice.Model).Trim();

            SetIdentifier(m_mediaDevice.SerialNumber, Strings.DeviceIdentifier_Prefix_UsbDevice);
        }

        /// <inheritdoc />
        public override TransferType TransferType => TransferType.Usb;

        /// <inheritdoc />
        public override string Name { get; }

        /// <inheritdoc />
        public override ILogger Logger { get; }

        /// <inheritdoc />
        public override bool Connect()
        {
            // Reconnect if device was already connected
            m_mediaDevice?.Disconnect();

            // After the forced disconnect above, this reconnects, so calling Connect repeatedly
            // always re-establishes the session.
            if (!m_mediaDevice!.IsConnected)
            {
                m_mediaDevice.Connect();
            }

            m_isConnected = m_mediaDevice.IsConnected;

            if (m_isConnected)
            {
                // Only the first drive is used, and its root is cached for GetOrCreateAppDir.
                m_rootDir = m_mediaDevice.GetDrives()[0].RootDirectory;
            }

            return m_isConnected;
        }

        /// <inheritdoc />
        public override void Disconnect()
        {
            // Clears only local state; the MediaDevice session stays open until the next Connect
            // disconnects and reconnects it.
            m_rootDir = null;
            m_isConnected = false;
        }

        /// <inheritdoc />
        public override Task<bool> Upload(byte[] data, string targetFileName, Action<Exception> exceptionCallback) => Task.Run(() =>
        {
            try
            {
                // The app folder is resolved on each call, so it is created if it has since been
                // removed.
                if (!m_isConnected || GetOrCreateAppDir() is not { } appDir)
                {
                    return false;
                }

                using var stream = new MemoryStream(data);
                stream.Seek(0, SeekOrigin.Begin);
                m_mediaDevice.UploadFile(stream, Path.Combine(appDir.FullName, targetFileName));
                return true;
            }
            catch (Exception exception)
            {
                Logger.LogError(GetType(), "Error while trying to upload data to the device", exception);
                // The exception is reported through the callback and the method returns false, so
                // callers get no thrown error.
                exceptionCallback.Invoke(exception);
                return false;
            }
        });

        /// <inheritdoc />
        public override Task<byte[]?> Download(string requestedFileName, Action<Exception> exceptionCallback) => Task.Run(() =>
        {
            try
            {
                if (!m_isConnected || GetOrCreateAppDir() is not { } appDir)
                {
                    return null;
                }

                using var stream = new MemoryStream();
                m_mediaDevice.DownloadFile(Path.Combine(appDir.FullName, requestedFileName), stream);
                // ToArray copies the whole buffer regardless of position.
                stream.Seek(0, SeekOrigin.Begin);
                return stream.ToArray();
            }
            catch (Exception exception)
            {
                Logger.LogError(GetType(), "Error while trying to download data from the device", exception);
                exceptionCallback.Invoke(exception);
                return null;
            }
        });

        /// <inheritdoc />
        public override async Task<bool> DeleteFile(string fileName, Action<Exception> exceptionCallback) => await Task.Run(() =>
        {
            try
            {
                if (!m_isConnected || GetOrCreateAppDir() is not { } appDir)
                {
                    return false;
                }

                m_mediaDevice.DeleteFile(Path.Combine(appDir.FullName, fileName));
                return true;
            }
            catch (Exception exception)
            {
                Logger.LogError(GetType(), "Error while trying to delete a file from the device", exception);
                exceptionCallback.Invoke(exception);
                return false;
            }
        });

        /// <inheritdoc />
        public override async Task<IEnumerable<string>> GetFiles(Action<Exception> exceptionCallback) => await Task.Run(() =>
        {
            try
            {
                if (!m_isConnected || GetOrCreateAppDir() is not { } appDir)
                {
                    return Enumerable.Empty<string>();
                }

                // ToList enumerates inside the try, so listing errors are caught and reported
                // here.
                return appDir.EnumerateFiles().Select(f => f.Name).ToList().AsEnumerable();
            }
            catch (Exception exception)
            {
                Logger.LogError(GetType(), "Error while trying to retrieve all files from the device", exception);
                exceptionCallback.Invoke(exception);
            }

            // Reached only after an exception has been handled.
            return Enumerable.Empty<string>();
        });

        /// <summary>
        /// Checks if the device is still connected and if the internal app folder exists.
        /// </summary>
        /// <returns>
        /// TRUE if the device is connected and folder exists, otherwise FALSE.
        /// </returns>
        public bool CheckConnection()
        {
            try
            {
                // This uses the device's own IsConnected rather than m_isConnected. Before a
                // successful Connect, m_rootDir is null, so the call throws and false is returned.
                return m_mediaDevice.IsConnected && GetOrCreateAppDir() is not null;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Runs CreateSubdirectory on the cached root on every call; it requires a prior successful
        /// Connect.
        /// </summary>
        private MediaDirectoryInfo? GetOrCreateAppDir() => m_rootDir!.CreateSubdirectory(m_appDir);
    }
}
