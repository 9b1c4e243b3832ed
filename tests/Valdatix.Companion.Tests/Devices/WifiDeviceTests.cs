/*
 * Runs the device contract over FTP against a local server started by run.sh. DeviceStandIn is a
 * collection fixture, so one server and one storage folder serve every test in the collection and
 * are torn down after the last one. Each WifiDeviceTests constructor first empties that folder of
 * files. Devices are found by an IP search through a loopback network card.
 */
using System.Diagnostics;
using System.Net;
using System.Runtime.CompilerServices;
using Valdatix.Companion.Declarations.Class;
using Valdatix.Companion.Declarations.Enums;
using Valdatix.Companion.Declarations.Exceptions;
using Valdatix.Companion.Declarations.Interfaces;
using Valdatix.Companion.Declarations.Models;
using Valdatix.Companion.Translations;
using Valdatix.Companion.Utilities;
using Xunit;

namespace Valdatix.Companion.Tests.Devices;

/// <summary>
/// Starts stubs/device/run.sh (python3-pyftpdlib) on 127.0.0.1 with fresh credentials in the Credentials__* settings.
/// </summary>
public sealed class DeviceStandIn : IDisposable
{
    private readonly Process m_process;

    public DeviceStandIn()
    {
        Environment.SetEnvironmentVariable("Credentials__FtpUsername", "user" + Random.Shared.Next());
        Environment.SetEnvironmentVariable("Credentials__FtpPassword", Guid.NewGuid().ToString("N"));
        // Folder is already set here, because property initializers run before the constructor
        // body.
        m_process = Process.Start(new ProcessStartInfo("bash", [RunScript(), Folder, "127.0.0.1"]) { RedirectStandardOutput = true })!;
        // The script's first line of output is the ready signal; if the output ends before any
        // line arrives, the server did not start.
        if (m_process.StandardOutput.ReadLine() is null)
        {
            throw new InvalidOperationException("stubs/device did not start (python3-pyftpdlib missing or ports 2228/2581 taken)");
        }
    }

    public string Folder { get; } = Directory.CreateTempSubdirectory("wifi-device").FullName;

    public void Dispose()
    {
        // Kills the whole process tree, so the Python server started by bash stops too.
        m_process.Kill(true);
        m_process.WaitForExit();
        m_process.Dispose();
        Directory.Delete(Folder, true);
    }

    /// <summary>
    /// Starts from this source file's compile-time path and walks up the parent folders until one
    /// contains stubs/device/run.sh.
    /// </summary>
    private static string RunScript([CallerFilePath] string sourceFile = "")
    {
        var directory = Path.GetDirectoryName(sourceFile);
        while (!File.Exists(Path.Combine(directory!, "stubs", "device", "run.sh")))
        {
            directory = Path.GetDirectoryName(directory);
        }

        return Path.Combine(directory, "stubs", "device", "run.sh");
    }
}

[CollectionDefinition(nameof(DeviceStandIn))]
public sealed class DeviceStandInCollection : ICollectionFixture<DeviceStandIn>;

[Collection(nameof(DeviceStandIn))]
public sealed class WifiDeviceTests : DeviceContractTests
{
    private readonly NetworkCardInterface m_loopback = new(new RangeFinder(), "loopback", IPAddress.Loopback, IPAddress.Parse("255.255.255.0"));

    public WifiDeviceTests(DeviceStandIn standIn)
    {
        StorageFolder = standIn.Folder;
        // Deletes only top-level files; subfolders stay.
        foreach (var file in Directory.GetFiles(standIn.Folder))
        {
            File.Delete(file);
        }
    }

    protected override async Task<IDevice> FindDevice()
    {
        var device = Assert.Single(await DeviceFactory.GetDevices("127.0.0.1", TransferType.Ftp, m_loopback, Fail, Logger));
        Assert.True(device.Connect());
        return device;
    }

    [Fact]
    public async Task GetDevices_IpSearch_FindsDeviceListeningOnLoopbackOnly()
    {
        var device = await FindDevice();

        Assert.Equal(TransferType.Ftp, device.TransferType);
        Assert.Equal("127.0.0.1", device.Name);
        Assert.Equal(Strings.DeviceIdentifier_Prefix_WifiDevice + "127.0.0.1", device.Identifier);
        Assert.True(device.CheckConnection());
        Assert.Empty(await DeviceFactory.GetDevices("127.0.0.2", TransferType.Ftp, m_loopback, Fail, Logger));
    }

    [Fact]
    public async Task GetFiles_CredentialsRefused_ReportsFetchFilesException()
    {
        var device = await FindDevice();
        var source = CredentialProvider.Source;
        // CredentialProvider.Source is static, so the replacement is restored in finally to keep
        // later tests working.
        CredentialProvider.Source = _ => "wrong";
        try
        {
            Exception error = null;
            // Refused credentials give an empty list, a FetchFilesException through the callback
            // and a failed connection check.
            Assert.Empty(await device.GetFiles(exception => error = exception));
            Assert.IsType<FetchFilesException>(error);
            Assert.False(device.CheckConnection());
        }
        finally
        {
            CredentialProvider.Source = source;
        }
    }
}
