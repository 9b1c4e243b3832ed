/*
 * Tracks the chosen transfer type, network interface and connected device, plus the devices found
 * for them. Every change name is forwarded to the app state. SetTransferType reloads the interface
 * list and selects its first entry. RefreshDevices asks DeviceFactory for devices on the current
 * transfer type and interface, and drops the selected device if it is no longer listed. SetDevice
 * disconnects the previous device before connecting the next one. IsLoading stays true while a
 * search or a connection attempt runs. The overridden OnPropertyChanged does not call the base, so
 * the PropertyChanged event itself is not raised.
 */
using System.ComponentModel;
using CommunityToolkit.Mvvm.ComponentModel;
using DRATELIO.Common.Logging.Interface;
using Valdatix.Companion.Declarations;
using Valdatix.Companion.Declarations.Enums;
using Valdatix.Companion.Declarations.Interfaces;
using Valdatix.Companion.Declarations.Models;
using Valdatix.Companion.Utilities;

namespace Valdatix.Companion.Services;

public class DeviceService : ObservableObject, IDeviceService
{
    private bool m_isLoading;
    private TransferType m_transferType;
    private NetworkCardInterface? m_networkInterface;
    private IDevice? m_device;

    private readonly AppState m_appState;
    private readonly ILogger m_logger;
    /// <summary>
    /// Used only to list network cards when the transfer type is not Usb.
    /// </summary>
    private readonly INetwork m_localNetwork;

    /// <summary>
    /// Both lists are replaced as a whole, never modified in place, and start out empty.
    /// </summary>
    public IReadOnlyCollection<NetworkCardInterface> NetworkInterfaces { get; private set; } = new List<NetworkCardInterface>();
    public IReadOnlyCollection<IDevice> Devices { get; private set; } = new List<IDevice>();

    public DeviceService(AppState appState, ILogger logger)
    {
        m_appState = appState;
        m_logger = logger;
        m_localNetwork = new LocalNetwork();
    }

    public bool IsLoading
    {
        get => m_isLoading;
        private set => SetProperty(ref m_isLoading, value);
    }

    public TransferType TransferType
    {
        get => m_transferType;
        private set => SetProperty(ref m_transferType, value);
    }

    public NetworkCardInterface? NetworkInterface
    {
        get => m_networkInterface;
        private set => SetProperty(ref m_networkInterface, value);
    }

    public IDevice? Device
    {
        get => m_device;
        private set => SetProperty(ref m_device, value);
    }

    public void SetTransferType(TransferType transferType)
    {
        // Setting the current type again returns early, so the chosen interface is kept rather
        // than reset to the first one.
        if (TransferType == transferType)
        {
            return;
        }
        TransferType = transferType;
        NetworkInterfaces = GetNetworkInterfaces();
        // The first interface is picked automatically; for Usb the list is empty, so
        // this sets null.
        SetNetworkInterface(NetworkInterfaces.FirstOrDefault());
    }

    public void SetNetworkInterface(NetworkCardInterface? networkInterface)
    {
        NetworkInterface = networkInterface;
    }

    public Task RefreshDevices(Action<Exception>? exceptionCallback = null)
    {
        return RefreshDevices(null, exceptionCallback);
    }

    public async Task RefreshDevices(string? searchIdentifier, Action<Exception>? exceptionCallback = null)
    {
        IsLoading = true;
        // IsLoading stays true across the await, covering the whole search.
        Devices = await DeviceFactory.GetDevices(searchIdentifier, TransferType, NetworkInterface,
            exceptionCallback, m_logger);
        // Devices has a plain setter without SetProperty, so the change is announced by hand.
        OnPropertyChanged(nameof(Devices));
        // Matching is by Identifier, not by reference. A selected device that is still present
        // keeps its connection even if the new list holds a different instance for it.
        if (Device != null && Devices.All(d => d.Identifier != Device.Identifier))
        {
            SetDevice(null);
        }
        IsLoading = false;
    }

    /// <summary>
    /// Returns whether a device ends up connected. Passing null only disconnects the current device
    /// and returns false.
    /// </summary>
    public bool SetDevice(IDevice? device)
    {
        try
        {
            // Disconnecting first keeps at most one device connected. Selecting the already
            // connected device again disconnects and reconnects it.
            Device?.Disconnect();
            Device = device;
            if (Device != null)
            {
                IsLoading = true;
                // When Connect returns false, the device gets a Disconnect call and is deselected,
                // so the method returns false.
                if (!Device.Connect())
                {
                    Device.Disconnect();
                    Device = null;
                }
                IsLoading = false;
            }
        }
        catch (Exception exception)
        {
            // An exception from Disconnect or Connect is logged, not rethrown. The selection is
            // cleared and IsLoading reset so the service is left idle.
            m_logger.LogError(GetType(), "Error while trying to connect to device", exception);
            Device = null;
            IsLoading = false;
        }

        return Device is not null;
    }

    public void RefreshConnectionStatus()
    {
        if (Device == null)
        {
            return;
        }

        // A lost connection only clears the selection; no Disconnect call is made here.
        if (!Device.CheckConnection())
        {
            Device = null;
        }
    }

    private List<NetworkCardInterface> GetNetworkInterfaces()
    {
        // Usb transfers have no interface to choose, which makes SetTransferType select null.
        if (TransferType == TransferType.Usb)
        {
            return new List<NetworkCardInterface>();
        }
        return m_localNetwork.GetNetworkCardInterfaces().ToList();
    }

    protected override void OnPropertyChanged(PropertyChangedEventArgs e)
    {
        m_appState.NotifyDeviceServicePropertyChanges(e.PropertyName);
    }
}
