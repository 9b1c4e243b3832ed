/*
 * Defines the file transfer and lock tests once. Each subclass supplies a connected device through
 * FindDevice and the folder where that device's files land on disk. The tests check results both
 * through the device's own API and by reading StorageFolder directly, so a listed or downloaded
 * file must match what is really stored.
 */
using System.Text;
using DRATELIO.Common.Logging;
using DRATELIO.Common.Logging.Interface;
using Valdatix.Companion.Declarations;
using Valdatix.Companion.Declarations.Enums;
using Valdatix.Companion.Declarations.Interfaces;
using Xunit;

namespace Valdatix.Companion.Tests.Devices;

/// <summary>
/// The transfer and lock contract, run against each kind of device; StorageFolder is where the device keeps its files.
/// </summary>
public abstract class DeviceContractTests
{
    protected static readonly ILogger Logger = new FileLogger(Path.Combine(Path.GetTempPath(), "valdatix-device-tests.log"));

    protected string StorageFolder { get; init; }

    protected abstract Task<IDevice> FindDevice();

    /// <summary>
    /// Passed as the error callback where no error is expected; it throws the reported exception
    /// from inside the device call.
    /// </summary>
    protected static void Fail(Exception exception) => throw exception;

    [Fact]
    public async Task Device_UploadsListsDownloadsAndDeletesFiles()
    {
        var device = await FindDevice();
        var data = Encoding.UTF8.GetBytes("subject list");

        Assert.True(await device.Upload(data, Constants.SubjectListFileName, Fail));
        // Expects the uploaded file to be the only one, so StorageFolder must start empty.
        Assert.Equal([Constants.SubjectListFileName], await device.GetFiles(Fail));
        Assert.Equal(data, File.ReadAllBytes(Path.Combine(StorageFolder, Constants.SubjectListFileName)));
        Assert.Equal(data, await device.Download(Constants.SubjectListFileName, Fail));
        Assert.True(await device.DeleteFile(Constants.SubjectListFileName, Fail));
        Assert.Empty(await device.GetFiles(Fail));
    }

    [Fact]
    public async Task Download_MissingFile_ReportsErrorAndReturnsNull()
    {
        var device = await FindDevice();
        Exception error = null;

        Assert.Null(await device.Download("missing", exception => error = exception));
        Assert.NotNull(error);
    }

    [Fact]
    public async Task Lock_TakesOverOwnLockAndRefusesWhileDeviceHoldsIt()
    {
        var device = await FindDevice();
        var lockFile = Path.Combine(StorageFolder, Constants.LockFileName);

        // With no lock file there is no owner. After Lock the file holds LockFileContent and
        // belongs to the desktop, a second Lock succeeds on that own lock, and Unlock deletes the
        // file.
        Assert.Equal(FileOwner.None, await device.GetLockFileOwner(Fail));
        Assert.True(await device.Lock());
        Assert.Equal(FileOwner.Desktop, await device.GetLockFileOwner(Fail));
        Assert.Equal(Constants.LockFileContent, File.ReadAllText(lockFile));
        Assert.True(await device.Lock());
        await device.Unlock();
        Assert.False(File.Exists(lockFile));

        // Any other content counts as held by the mobile side: Lock refuses and leaves the file
        // unchanged.
        File.WriteAllText(lockFile, "in use on the device");
        Assert.Equal(FileOwner.Mobile, await device.GetLockFileOwner(Fail));
        Assert.False(await device.Lock());
        Assert.Equal("in use on the device", File.ReadAllText(lockFile));
    }
}
