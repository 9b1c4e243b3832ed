/*
 * Runs the device contract over USB through the folder-backed MediaDevices classes. Each test
 * builds a temp root with one device folder named tablet, writes its info file and points
 * MEDIADEVICES_ROOT at the root; Dispose clears the variable and deletes the root. The class
 * shares the DeviceStandIn collection with the Wi-Fi tests, so xUnit does not run it in parallel
 * with them.
 */
using MediaDevices;
using Valdatix.Companion.Declarations.Enums;
using Valdatix.Companion.Declarations.Interfaces;
using Valdatix.Companion.Translations;
using Valdatix.Companion.Utilities;
using Xunit;

namespace Valdatix.Companion.Tests.Devices;

[Collection(nameof(DeviceStandIn))]
public sealed class UsbDeviceTests : DeviceContractTests, IDisposable
{
    private readonly string m_root = Directory.CreateTempSubdirectory("usb-devices").FullName;

    public UsbDeviceTests()
    {
        var deviceFolder = Directory.CreateDirectory(Path.Combine(m_root, "tablet")).FullName;
        File.WriteAllLines(Path.Combine(deviceFolder, MediaDevice.InfoFileName), ["Manufacturer=Acme", "Model=Screener 7", "SerialNumber=SN42"]);
        StorageFolder = Path.Combine(deviceFolder, "Android", "data", "biz.dratelio.easyTone", "files");
        Environment.SetEnvironmentVariable(MediaDevice.RootVariable, m_root);
    }

    protected override async Task<IDevice> FindDevice()
    {
        var device = Assert.Single(await DeviceFactory.GetDevices(null, TransferType.Usb, null, Fail, Logger));
        Assert.True(device.Connect());
        return device;
    }

    [Fact]
    public async Task GetDevices_Usb_FindsDeviceInStandInFolder()
    {
        var device = await FindDevice();

        Assert.Equal(TransferType.Usb, device.TransferType);
        // The name is the manufacturer and model joined by a space; the identifier is the USB
        // prefix followed by the serial number.
        Assert.Equal("Acme Screener 7", device.Name);
        Assert.Equal(Strings.DeviceIdentifier_Prefix_UsbDevice + "SN42", device.Identifier);
        Assert.True(device.CheckConnection());
    }

    public void Dispose()
    {
        Environment.SetEnvironmentVariable(MediaDevice.RootVariable, null);
        Directory.Delete(m_root, true);
    }
}
