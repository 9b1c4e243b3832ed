using Microsoft.AspNetCore.Components;
using Valdatix.Companion.Declarations.Enums;
using Valdatix.Companion.Declarations.Interfaces;
using Valdatix.Companion.Services.Settings;
using Valdatix.Companion.Translations;
using Valdatix.Companion.Utilities;

namespace Valdatix.Companion.BlazorLibrary.Dialogs;

public class DeviceBrowserDialogBase : DialogBase
{
    public DeviceBrowserDialogBase()
    {
        // Transfer type selection is disabled on macOS; the dialog then always uses Wi-Fi.
        CanSwitchTransferType = !OsInformation.IsOsx;
        Devices = new List<IDevice>();
    }

    #region ● Injects

    [Inject] protected IDeviceService DeviceService { get; set; } = null!;
    [Inject] protected DeviceSettingsService DeviceSettingsService { get; set; } = null!;
    [Inject] private ITracker Tracker { get; set; } = null!;

    #endregion

    #region ● Properties

    protected bool CanSwitchTransferType { get; }
    protected TransferType? SelectedTransferType { get; private set; }
    protected bool ShowTransferTypeSelection { get; set; }
    protected bool ShowDeviceSelection { get; set; }
    protected bool IsLoading { get; private set; } = false;
    protected bool HasSearched { get; private set; } = false;
    protected bool IsConnecting { get; private set; } = false;
    protected bool IsConnected { get; private set; } = false;
    protected string? ErrorMessage { get; private set; }
    protected List<IDevice> Devices { get; }
    protected IDevice? SelectedDevice { get; private set; }
    protected string IpAddress { get; set; } = string.Empty;
    protected string? SelectedNetworkInterfaceString
    {
        get => DeviceService.NetworkInterface?.Description;
        // Setting a description that matches no interface passes null to SetNetworkInterface.
        set => DeviceService.SetNetworkInterface(DeviceService.NetworkInterfaces.FirstOrDefault(s => s.Description == value));
    }

    protected List<string> IpAddressHistory { get; set; } = new();

    #endregion

    #region ● Methods

    /// <summary>
    /// Resets search state and reloads the IP history from settings each time a transfer type is
    /// chosen; null returns to the type selection and clears the selected device.
    /// </summary>
    protected void SelectTransferType(TransferType? transferType)
    {
        HasSearched = false;
        IpAddress = DeviceSettingsService.Settings.LastConnectedIp ?? string.Empty;
        IpAddressHistory.Clear();
        IpAddressHistory.AddRange(DeviceSettingsService.Settings.IpAddressHistory ?? Array.Empty<string>());
        Devices.Clear();
        SelectedTransferType = transferType;
        if (SelectedTransferType is null)
        {
            SelectedDevice = null;
        }

        Refresh();
    }

    /// <summary>
    /// async void so it can be bound directly to UI events; exceptions thrown after the first await
    /// are not observed by the caller.
    /// </summary>
    protected async void SelectDevice(IDevice? device)
    {
        ErrorMessage = null;
        IsConnected = false;
        IsConnecting = false;
        SelectedDevice = device;
        if (SelectedDevice == null)
        {
            return;
        }

        IsConnecting = true;
        StateHasChanged();
        // SetDevice runs off the UI thread so the connecting state can render first.
        await Task.Run(() =>
        {
            IsConnected = DeviceService.SetDevice(device);
            if (IsConnected && SelectedTransferType == TransferType.Wifi)
            {
                // For Wi-Fi the device name is stored as the last connected IP.
                DeviceSettingsService.Settings.LastConnectedIp = device.Name;
            }
        });
        ErrorMessage = GetErrorMessage();
        IsConnecting = false;
        Tracker.TrackEvent("DEVICE", "Connecting", IsConnected ? "Success" : "Failed", null, false, new[] {
            ("TransferType", $"{device.TransferType}")
        });
        StateHasChanged();
    }

    protected override void OnDialogOpened()
    {
        base.OnDialogOpened();
        SelectDevice(null);
        // default(TransferType?) is null, so on platforms that can switch, the dialog opens on the
        // transfer type selection.
        SelectTransferType(!CanSwitchTransferType ? TransferType.Wifi : default);
        Refresh();
    }

    protected async Task RefreshDevices(string? searchIdentifier = null)
    {
        await Task.Run(() => RefreshDevicesInternal(searchIdentifier, true));
    }

    #endregion

    private void Refresh()
    {
        ShowTransferTypeSelection = SelectedTransferType is null;
        ShowDeviceSelection = SelectedTransferType is not null;
        StateHasChanged();
        RefreshDevicesInternal();
    }

    private async void RefreshDevicesInternal(string? searchIdentifier = null, bool searchWifi = false)
    {
        if (SelectedTransferType is null)
        {
            return;
        }

        IsLoading = true;
        await InvokeAsync(StateHasChanged);
        if (!string.IsNullOrWhiteSpace(searchIdentifier))
        {
            await RefreshIpAddressHistory(searchIdentifier);
        }

        DeviceService.SetTransferType(SelectedTransferType.Value);
        // Wi-Fi devices are only searched when explicitly requested, so opening the Wi-Fi view
        // does not trigger a network scan; other transfer types search immediately.
        if ((SelectedTransferType == TransferType.Wifi) & searchWifi || SelectedTransferType != TransferType.Wifi)
        {
            await DeviceService.RefreshDevices(searchIdentifier);
            Devices.Clear();
            Devices.AddRange(DeviceService.Devices);
            HasSearched = true;
        }

        IsLoading = false;
        await InvokeAsync(StateHasChanged);
    }

    /// <summary>
    /// Moves the address to the front without duplicates and keeps at most five entries, e.g.
    /// searching an address already at position 3 moves it to position 0.
    /// </summary>
    private async Task RefreshIpAddressHistory(string ipAddress)
    {
        IpAddressHistory.Remove(ipAddress);
        IpAddressHistory.Insert(0, ipAddress);
        if (IpAddressHistory.Count > 5)
        {
            IpAddressHistory.RemoveRange(5, IpAddressHistory.Count - 5);
        }

        DeviceSettingsService.Settings.IpAddressHistory = IpAddressHistory.ToArray();
        await InvokeAsync(StateHasChanged);
    }

    private string? GetErrorMessage()
    {
        if (IsConnected)
        {
            return null;
        }

        // Wi-Fi returns a single space rather than null, so an error state is still signalled
        // without showing text.
        return SelectedTransferType switch
        {
            TransferType.Wifi => " ",
            TransferType.Usb => Strings.DeviceBrowser_DeviceSearch_NoDeviceFound_USB_Description,
            _ => null
        };
    }
}
