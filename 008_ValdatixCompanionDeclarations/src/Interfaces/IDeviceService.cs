using Valdatix.Companion.Declarations.Enums;
using Valdatix.Companion.Declarations.Models;

namespace Valdatix.Companion.Declarations.Interfaces;

/// <summary>
/// The transfer service interface.
/// </summary>
public interface IDeviceService
{
    /// <summary>
    /// Gets a value indicating whether this instance is loading.
    /// </summary>
    bool IsLoading { get; }

    /// <summary>
    /// Gets the connection type.
    /// </summary>
    TransferType TransferType { get; }

    /// <summary>
    /// Gets all available network interfaces.
    /// </summary>
    IReadOnlyCollection<NetworkCardInterface> NetworkInterfaces { get; }

    /// <summary>
    /// Gets the selected network interface.
    /// </summary>
    NetworkCardInterface? NetworkInterface { get; }

    /// <summary>
    /// Gets the list of devices.
    /// </summary>
    IReadOnlyCollection<IDevice> Devices { get; }

    /// <summary>
    /// Gets the device.
    /// </summary>
    IDevice? Device { get; }

    /// <summary>
    /// Sets the transfer type.
    /// </summary>
    /// <param name="transferType">The transfer type.</param>
    void SetTransferType(TransferType transferType);

    /// <summary>
    /// Sets the network interface.
    /// </summary>
    /// <param name="networkInterface">The network interface.</param>
    void SetNetworkInterface(NetworkCardInterface networkInterface);

    /// <summary>
    /// Sets the device.
    /// </summary>
    /// <param name="device">The device.</param>
    /// <returns>Boolean false if device is locked and not locked anymore after connection.</returns>
    /// <returns>Boolean true if the connection was successful.</returns>
    bool SetDevice(IDevice? device);

    /// <summary>
    /// Refreshes the list of devices.
    /// </summary>
    /// <param name="exceptionCallback">The exception callback to show user messages.</param>
    Task RefreshDevices(
        Action<Exception>? exceptionCallback = null);

    /// <summary>
    /// Refreshes the list of devices.
    /// </summary>
    /// <param name="searchIdentifier">The search item.</param>
    /// <param name="exceptionCallback">The exception callback.</param>
    Task RefreshDevices(
        string searchIdentifier,
        Action<Exception>? exceptionCallback = null);

    /// <summary>
    /// Refreshes the current device connection status.
    /// </summary>
    public void RefreshConnectionStatus();
}
