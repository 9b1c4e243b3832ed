using Valdatix.Companion.Declarations.Enums;

namespace Valdatix.Companion.Declarations.Interfaces;

/// <summary>
/// The device interface.
/// </summary>
public interface IDevice
{
    /// <summary>
    /// Gets the transfer type.
    /// </summary>
    TransferType TransferType { get; }

    /// <summary>
    /// Gets the device name.
    /// </summary>
    string Name { get; }

    /// <summary>
    /// Gets the device unique identifier.
    /// </summary>
    string Identifier { get; }

    /// <summary>
    /// Connects to the device.
    /// </summary>
    /// <returns>True if connection has been established.</returns>
    bool Connect();

    /// <summary>
    /// Disconnects the device.
    /// </summary>
    void Disconnect();

    /// <summary>
    /// Gets the owner of the lock file on the device.
    /// </summary>
    /// <param name="exceptionCallback">The exception callback.</param>
    /// <returns>The file owner.</returns>
    Task<FileOwner> GetLockFileOwner(Action<Exception> exceptionCallback);

    /// <summary>
    /// Locks the device.
    /// </summary>
    /// <returns>A value indication whether the device is locked.</returns>
    Task<bool> Lock();

    /// <summary>
    /// Unlocks the device.
    /// </summary>
    /// <returns>No return value.</returns>
    Task Unlock();

    /// <summary>
    /// Uploads a file to the device.
    /// </summary>
    /// <param name="data">The data.</param>
    /// <param name="targetFileName">The target file name.</param>
    /// <param name="exceptionCallback">The exception callback.</param>
    /// <returns>A boolean value indicating whether the file was uploaded.</returns>
    Task<bool> Upload(byte[] data, string targetFileName, Action<Exception> exceptionCallback);

    /// <summary>
    /// Downloads a file from the device.
    /// </summary>
    /// <param name="requestedFileName">The requested filename.</param>
    /// <param name="exceptionCallback">The exception callback.</param>
    /// <returns>The file content. Null if file was not downloaded.</returns>
    Task<byte[]?> Download(
        string requestedFileName,
        Action<Exception> exceptionCallback);

    /// <summary>
    /// Deletes the file on the device.
    /// </summary>
    /// <param name="fileName">The file name.</param>
    /// <param name="exceptionCallback">The exception callback.</param>
    /// <returns>A boolean value indicating whether the file was deleted.</returns>
    Task<bool> DeleteFile(string fileName, Action<Exception> exceptionCallback);

    /// <summary>
    /// Gets the remote files.
    /// </summary>
    /// <param name="exceptionCallback">The exception callback.</param>
    /// <returns>A list of file names available on the subject list server.</returns>
    Task<IEnumerable<string>?> GetFiles(Action<Exception> exceptionCallback);

    /// <summary>
    /// Checks whether the connection is available.
    /// </summary>
    /// <returns>True if connection is available.</returns>
    bool CheckConnection();
}
