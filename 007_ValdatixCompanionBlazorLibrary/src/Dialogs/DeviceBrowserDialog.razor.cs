/*
 * Drives a two-step device connection dialog: the user first picks USB or Wi-Fi (FTP) as the
 * transfer type, then searches for devices and picks one to connect to. SelectTransferType and
 * OnDialogOpened reset state and call Refresh, which decides which accordion panel is expanded and
 * starts RefreshDevicesInternal to load devices from IDeviceService into the shared Devices list.
 * SelectDevice connects on a worker thread, saves the last FTP address in DeviceSettingsService
 * and reports the outcome to the tracker. The render tree reads IsLoading, IsConnecting,
 * IsConnected, HasSearched and SelectedDevice to choose between a loading text, the device list,
 * the connection status and a no-device message.
 */
using Microsoft.AspNetCore.Components;
using Valdatix.Companion.Declarations.Enums;
using Valdatix.Companion.Declarations.Interfaces;
using Valdatix.Companion.Services.Settings;
using Valdatix.Companion.Translations;
using Valdatix.Companion.Utilities;
using MatBlazor;
using Microsoft.AspNetCore.Components.Web;
using Valdatix.Companion.BlazorLibrary.Components.ExtendedMatAutocompleteList;
using System;
using System.Linq;

namespace Valdatix.Companion.BlazorLibrary.Dialogs;

public class DeviceBrowserDialogBase : DialogBase
{
    /// <summary>
    /// On macOS the transfer type can't be switched. OnDialogOpened then goes straight to FTP, and
    /// the Back button, which needs CanSwitchTransferType, is never rendered. Devices is created
    /// once here and, being get-only, keeps the same list object for the whole lifetime of the
    /// dialog; later code clears and refills it in place.
    /// </summary>
    public DeviceBrowserDialogBase()
    {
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
    /// <summary>
    /// Null means no transfer type has been chosen yet. Refresh derives both panel flags from this
    /// value, and RefreshDevicesInternal does nothing while it is null.
    /// </summary>
    protected TransferType? SelectedTransferType { get; private set; }
    /// <summary>
    /// Bound both ways to the Expanded state of the first accordion panel, but Refresh overwrites
    /// it, and ShowDeviceSelection, from SelectedTransferType each time it runs.
    /// </summary>
    protected bool ShowTransferTypeSelection { get; set; }
    protected bool ShowDeviceSelection { get; set; }
    protected bool IsLoading { get; private set; } = false;
    /// <summary>
    /// Set only after a device query actually ran. For FTP that happens only through the search
    /// buttons, so the no-device message stays hidden until the user searches.
    /// </summary>
    protected bool HasSearched { get; private set; } = false;
    protected bool IsConnecting { get; private set; } = false;
    protected bool IsConnected { get; private set; } = false;
    /// <summary>
    /// Rendered as a MarkupString in the status card, so any HTML it contains is interpreted rather
    /// than shown as text.
    /// </summary>
    protected string? ErrorMessage { get; private set; }
    protected List<IDevice> Devices { get; }
    protected IDevice? SelectedDevice { get; private set; }
    /// <summary>
    /// Bound to the IP address autocomplete. SelectTransferType prefills it from LastConnectedIp,
    /// and the Search button passes its current text as the search identifier.
    /// </summary>
    protected string IpAddress { get; set; } = string.Empty;
    /// <summary>
    /// Has no backing field. The getter reads the description of the service's current interface.
    /// The setter finds the first interface with that description and hands it to
    /// SetNetworkInterface; a description that matches none passes null.
    /// </summary>
    protected string? SelectedNetworkInterfaceString
    {
        get => DeviceService.NetworkInterface?.Description;
        set => DeviceService.SetNetworkInterface(DeviceService.NetworkInterfaces.FirstOrDefault(s => s.Description == value));
    }

    /// <summary>
    /// Ordered most recent first and capped at five entries by RefreshIpAddressHistory. It is the
    /// suggestion source of the IP address autocomplete and is reloaded from settings on each
    /// SelectTransferType.
    /// </summary>
    protected List<string> IpAddressHistory { get; set; } = new();

    #endregion

    #region ● Methods

    /// <summary>
    /// Called by the USB and Wi-Fi cards with a type, by Back with null, and by OnDialogOpened.
    /// Each call discards the previous search results and search flag and reloads the address
    /// fields from settings before switching, so every entry into the device step starts from the
    /// saved state.
    /// </summary>
    protected void SelectTransferType(TransferType? transferType)
    {
        HasSearched = false;
        IpAddress = DeviceSettingsService.Settings.LastConnectedIp ?? string.Empty;
        IpAddressHistory.Clear();
        // Array.Empty covers settings that have no history stored yet, so AddRange never receives
        // null.
        IpAddressHistory.AddRange(DeviceSettingsService.Settings.IpAddressHistory ?? Array.Empty<string>());
        Devices.Clear();
        SelectedTransferType = transferType;
        // Going back to the type selection forgets the selected device. Otherwise the device panel
        // would open on the old status card instead of the list the next time.
        if (SelectedTransferType is null)
        {
            SelectedDevice = null;
        }

        // For a non-null type this expands the device panel and starts loading; for null it only
        // switches the panels, because RefreshDevicesInternal returns early.
        Refresh();
    }

    /// <summary>
    /// Resets the connection state first, so a previous error or success flag never carries over.
    /// Passing null, as OnDialogOpened does, stops right after that reset. For a device, it
    /// connects off the UI thread, then computes the error text, tracks the outcome and re-renders.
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

        // The connecting flag is rendered before the blocking SetDevice call, so the progress
        // circle and the disabled buttons show while the connection attempt runs.
        IsConnecting = true;
        StateHasChanged();
        // SetDevice runs on the thread pool. IsConnected and the settings are written from that
        // thread, and StateHasChanged is called again only after the await resumes.
        await Task.Run(() =>
        {
            IsConnected = DeviceService.SetDevice(device);
            // Only successful FTP connections remember an address. The device's Name is stored as
            // LastConnectedIp, and the next SelectTransferType loads it into IpAddress.
            if (IsConnected && SelectedTransferType == TransferType.Ftp)
            {
                DeviceSettingsService.Settings.LastConnectedIp = device.Name;
            }
        });
        // Computed only after the attempt finishes: null on success, otherwise chosen by transfer
        // type in GetErrorMessage.
        ErrorMessage = GetErrorMessage();
        IsConnecting = false;
        // Sends one event per attempt, labelled Success or Failed, with the device's transfer type
        // as the only extra property.
        Tracker.TrackEvent("DEVICE", "Connecting", IsConnected ? "Success" : "Failed", null, false, new[] {
            ("TransferType", $"{device.TransferType}")
        });
        StateHasChanged();
    }

    /// <summary>
    /// Clears any previous selection and connection flags, then picks the starting step.
    /// SelectTransferType already calls Refresh, so the Refresh at the end repeats the panel update
    /// and the device load for the chosen type.
    /// </summary>
    protected override void OnDialogOpened()
    {
        base.OnDialogOpened();
        SelectDevice(null);
        // Where the platform can switch, null (default would be TransferType.None here) opens the dialog on the
        // transfer type selection.
        SelectTransferType(!CanSwitchTransferType ? TransferType.Ftp : null);
        Refresh();
    }

    /// <summary>
    /// Entry point for the Search button, which passes the typed address, and the Scan network
    /// button, which passes null. It sets searchWifi to true so that FTP queries the service, which
    /// the panel-switch path through Refresh does not do.
    /// </summary>
    protected async Task RefreshDevices(string? searchIdentifier = null)
    {
        await Task.Run(() => RefreshDevicesInternal(searchIdentifier, true));
    }

    #endregion

    /// <summary>
    /// The two panel flags are always opposites, so exactly one accordion panel is expanded.
    /// StateHasChanged is called directly, so this must run on the renderer's context; its callers
    /// here are UI handlers and OnDialogOpened.
    /// </summary>
    private void Refresh()
    {
        ShowTransferTypeSelection = SelectedTransferType is null;
        ShowDeviceSelection = SelectedTransferType is not null;
        StateHasChanged();
        RefreshDevicesInternal();
    }

    /// <summary>
    /// Loads devices for the current transfer type. The searchWifi flag is false when reached from
    /// Refresh and true from the search buttons. As a result, USB is queried every time its panel
    /// opens, while FTP is queried only when the user searches.
    /// </summary>
    private async void RefreshDevicesInternal(string? searchIdentifier = null, bool searchWifi = false)
    {
        if (SelectedTransferType is null)
        {
            return;
        }

        IsLoading = true;
        // InvokeAsync is used because this can run on a thread-pool thread when started through
        // RefreshDevices.
        await InvokeAsync(StateHasChanged);
        // A non-blank identifier, the typed address, is moved to the top of the history first. A
        // null or blank one, as from Scan network, leaves the history unchanged.
        if (!string.IsNullOrWhiteSpace(searchIdentifier))
        {
            await RefreshIpAddressHistory(searchIdentifier);
        }

        // The service is switched to the selected type before every query, so RefreshDevices
        // searches for that type.
        DeviceService.SetTransferType(SelectedTransferType.Value);
        // For Ftp with searchWifi false, both sides are false and the query is skipped. For Usb,
        // the right side is true whatever searchWifi is. The single & evaluates both operands but
        // yields the same boolean as && here.
        if ((SelectedTransferType == TransferType.Ftp) & searchWifi || SelectedTransferType != TransferType.Ftp)
        {
            await DeviceService.RefreshDevices(searchIdentifier);
            // Cleared and refilled only after the query returns, from the service's Devices. If
            // the query throws, these lines and the IsLoading reset below do not run.
            Devices.Clear();
            Devices.AddRange(DeviceService.Devices);
            HasSearched = true;
        }

        IsLoading = false;
        await InvokeAsync(StateHasChanged);
    }

    /// <summary>
    /// Keeps the history most recent first, without duplicates, and at most five long. Example:
    /// with [a, b, c, d, e], searching c gives [c, a, b, d, e]. A new address f gives [f, a, b, c,
    /// d, e], which the trim cuts to [f, a, b, c, d]. The array is written back to settings so that
    /// SelectTransferType reloads it.
    /// </summary>
    private async Task RefreshIpAddressHistory(string ipAddress)
    {
        IpAddressHistory.Remove(ipAddress);
        IpAddressHistory.Insert(0, ipAddress);
        if (IpAddressHistory.Count > 5)
        {
            // Drops every entry from index 5 on. With seven entries, RemoveRange(5, 2) leaves the
            // first five.
            IpAddressHistory.RemoveRange(5, IpAddressHistory.Count - 5);
        }

        DeviceSettingsService.Settings.IpAddressHistory = IpAddressHistory.ToArray();
        await InvokeAsync(StateHasChanged);
    }

    /// <summary>
    /// Returns null on success. A failed FTP connection yields a single space, which is non-empty,
    /// so the status card still renders its divider and error block but with no visible text. A
    /// failed USB connection yields the localized no-device description, rendered as markup. Any
    /// other type yields null and no error block.
    /// </summary>
    private string? GetErrorMessage()
    {
        if (IsConnected)
        {
            return null;
        }

        return SelectedTransferType switch
        {
            TransferType.Ftp => " ",
            TransferType.Usb => Strings.DeviceBrowser_DeviceSearch_NoDeviceFound_USB_Description,
            _ => null
        };
    }
}

public partial class DeviceBrowserDialog : DeviceBrowserDialogBase
{
    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
    {
        // Hides the accordion panel summaries and removes panel margins, borders and shadows
        // inside this dialog. Only the expanded panel's content stays visible; the panel headers
        // added below are collapsed by these rules.
        __builder.AddMarkupContent(0, "<style>\r\n    .deviceBrowserDialog .mat-accordion .mat-expansion-panel__summary {\r\n        visibility: collapse;\r\n        height: 0;\r\n    }\r\n\r\n    .deviceBrowserDialog .mat-accordion .mat-expansion-panel,\r\n    .deviceBrowserDialog .mat-accordion .mat-expansion-panel.mat-expansion-panel--expanded {\r\n        margin-bottom: 0;\r\n        border: 0;\r\n        box-shadow: none;\r\n    }\r\n</style>\r\n\r\n");
        __builder.OpenComponent<global::MatBlazor.MatDialog>(1);
        __builder.AddAttribute(2, "class", "deviceBrowserDialog");
        // MatDialog's CanBeClosed follows IsConnected. The Close and Cancel buttons in the actions
        // below call Close directly, whatever this flag is.
        __builder.AddAttribute(3, "CanBeClosed", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Boolean>(this.IsConnected));
        __builder.AddAttribute(4, "IsOpen", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Boolean>(this.ShowDialog));
        // Two-way binding of IsOpen to ShowDialog from DialogBase, so a close coming from
        // MatDialog also updates ShowDialog.
        __builder.AddAttribute<System.Boolean>(5, "IsOpenChanged", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Microsoft.AspNetCore.Components.EventCallback<System.Boolean>>(Microsoft.AspNetCore.Components.EventCallback.Factory.Create<System.Boolean>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback<System.Boolean>(this, __value => ShowDialog = __value, this.ShowDialog))));
        __builder.AddAttribute(6, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
            __builder2.OpenComponent<global::MatBlazor.MatDialogTitle>(7);
            __builder2.AddAttribute(8, "Style", "margin-left: 12px; padding-left: 0; min-width: 650px;");
            __builder2.AddAttribute(9, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder3) => {
                __builder3.AddContent(10, Strings.DeviceBrowser_Header_Title);
            }
            ));
            __builder2.CloseComponent();
            __builder2.AddMarkupContent(11, "\r\n    ");
            __builder2.OpenComponent<global::MatBlazor.MatDialogContent>(12);
            // The fixed 670px width and the 550px minimum height keep the dialog the same size
            // when the panel content switches between the type cards and the device list.
            __builder2.AddAttribute(13, "Style", "margin-left: 12px; margin-right: 12px; padding-left: 0; padding-right: 0; min-height: 550px; min-width: 670px; max-width: 670px;");
            __builder2.AddAttribute(14, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder3) => {
                __builder3.OpenComponent<global::MatBlazor.MatAccordion>(15);
                __builder3.AddAttribute(16, "HideToggle", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Boolean>(true));
                __builder3.AddAttribute(17, "LazyRendering", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Boolean>(true));
                // With Multi false, only one panel is open at a time, which matches the opposite
                // ShowTransferTypeSelection and ShowDeviceSelection flags that Refresh sets.
                __builder3.AddAttribute(18, "Multi", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Boolean>(false));
                __builder3.AddAttribute(19, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder4) => {
                    __builder4.OpenComponent<global::MatBlazor.MatExpansionPanel>(20);
                    __builder4.AddAttribute(21, "Expanded", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Boolean>(this.ShowTransferTypeSelection));
                    // The summary that would toggle this panel is hidden by the style block, so
                    // its expansion normally changes only through Refresh.
                    __builder4.AddAttribute<System.Boolean>(22, "ExpandedChanged", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Microsoft.AspNetCore.Components.EventCallback<System.Boolean>>(Microsoft.AspNetCore.Components.EventCallback.Factory.Create<System.Boolean>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback<System.Boolean>(this, __value => ShowTransferTypeSelection = __value, this.ShowTransferTypeSelection))));
                    __builder4.AddAttribute(23, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder5) => {
                        __builder5.OpenComponent<global::MatBlazor.MatExpansionPanelSummary>(24);
                        __builder5.AddAttribute(25, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder6) => {
                            __builder6.OpenComponent<global::MatBlazor.MatExpansionPanelHeader>(26);
                            __builder6.AddAttribute(27, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder7) => {
                                __builder7.AddContent(28, Strings.DeviceBrowser_Header_ConnectionType);
                            }
                            ));
                            __builder6.CloseComponent();
                        }
                        ));
                        __builder5.CloseComponent();
                        __builder5.AddMarkupContent(29, "\r\n                ");
                        __builder5.OpenComponent<global::MatBlazor.MatExpansionPanelDetails>(30);
                        __builder5.AddAttribute(31, "Style", "height: 530px;");
                        __builder5.AddAttribute(32, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder6) => {
                            // The layout grid puts the description on a full-width row and the two
                            // cards in five-column cells side by side.
                            __builder6.OpenElement(33, "div");
                            __builder6.AddAttribute(34, "class", "mat-layout-grid");
                            __builder6.OpenElement(35, "div");
                            __builder6.AddAttribute(36, "class", "mat-layout-grid-inner");
                            __builder6.OpenElement(37, "div");
                            __builder6.AddAttribute(38, "class", "mat-layout-grid-cell mat-layout-grid-cell-span-12");
                            __builder6.OpenElement(39, "h5");
                            __builder6.AddContent(40, Strings.DeviceBrowser_ConnectionType_Description);
                            __builder6.CloseElement();
                            __builder6.CloseElement();
                            __builder6.AddMarkupContent(41, "\r\n                            ");
                            __builder6.OpenElement(42, "div");
                            __builder6.AddAttribute(43, "class", "mat-layout-grid-cell mat-layout-grid-cell-span-5");
                            __builder6.OpenComponent<global::MatBlazor.MatCard>(44);
                            // onmouseup is set on the whole USB card so that clicking anywhere
                            // on it selects TransferType.Usb. The Wi-Fi card below does the
                            // same for TransferType.Ftp.
                            __builder6.AddAttribute(45, "onmouseup", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => SelectTransferType(TransferType.Usb)));
                            __builder6.AddAttribute(46, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder7) => {
                                __builder7.OpenComponent<global::MatBlazor.MatCardContent>(47);
                                __builder7.AddAttribute(48, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder8) => {
                                    __builder8.OpenElement(49, "div");
                                    __builder8.AddAttribute(50, "style", "min-height: 180px; text-align: center; padding-top: 3rem;");
                                    __builder8.OpenComponent<global::MatBlazor.MatIcon>(51);
                                    __builder8.AddAttribute(52, "Style", "font-size: 40px;");
                                    __builder8.AddAttribute(53, "Icon", "usb");
                                    __builder8.CloseComponent();
                                    __builder8.AddMarkupContent(54, "\r\n                                            ");
                                    __builder8.OpenElement(55, "h4");
                                    __builder8.AddContent(56, Strings.DeviceBrowser_ConnectionType_USB);
                                    __builder8.CloseElement();
                                    __builder8.CloseElement();
                                }
                                ));
                                __builder7.CloseComponent();
                            }
                            ));
                            __builder6.CloseComponent();
                            __builder6.CloseElement();
                            __builder6.AddMarkupContent(57, "\r\n                            ");
                            __builder6.OpenElement(58, "div");
                            __builder6.AddAttribute(59, "class", "mat-layout-grid-cell mat-layout-grid-cell-span-5");
                            __builder6.OpenComponent<global::MatBlazor.MatCard>(60);
                            __builder6.AddAttribute(61, "onmouseup", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => SelectTransferType(TransferType.Ftp)));
                            __builder6.AddAttribute(62, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder7) => {
                                __builder7.OpenComponent<global::MatBlazor.MatCardContent>(63);
                                __builder7.AddAttribute(64, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder8) => {
                                    __builder8.OpenElement(65, "div");
                                    __builder8.AddAttribute(66, "style", "min-height: 180px; text-align: center; padding-top: 3rem;");
                                    __builder8.OpenComponent<global::MatBlazor.MatIcon>(67);
                                    __builder8.AddAttribute(68, "Style", "font-size: 40px;");
                                    __builder8.AddAttribute(69, "Icon", "wifi_tethering");
                                    __builder8.CloseComponent();
                                    __builder8.AddMarkupContent(70, "\r\n                                            ");
                                    __builder8.OpenElement(71, "h4");
                                    __builder8.AddContent(72, Strings.DeviceBrowser_ConnectionType_WiFi);
                                    __builder8.CloseElement();
                                    __builder8.CloseElement();
                                }
                                ));
                                __builder7.CloseComponent();
                            }
                            ));
                            __builder6.CloseComponent();
                            __builder6.CloseElement();
                            __builder6.CloseElement();
                            __builder6.CloseElement();
                        }
                        ));
                        __builder5.CloseComponent();
                    }
                    ));
                    __builder4.CloseComponent();
                    __builder4.AddMarkupContent(73, "\r\n            ");
                    __builder4.OpenComponent<global::MatBlazor.MatExpansionPanel>(74);
                    // The second panel shows the device step and is expanded whenever a transfer
                    // type is selected.
                    __builder4.AddAttribute(75, "Expanded", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Boolean>(this.ShowDeviceSelection));
                    __builder4.AddAttribute<System.Boolean>(76, "ExpandedChanged", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Microsoft.AspNetCore.Components.EventCallback<System.Boolean>>(Microsoft.AspNetCore.Components.EventCallback.Factory.Create<System.Boolean>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback<System.Boolean>(this, __value => ShowDeviceSelection = __value, this.ShowDeviceSelection))));
                    __builder4.AddAttribute(77, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder5) => {
                        __builder5.OpenComponent<global::MatBlazor.MatExpansionPanelSummary>(78);
                        __builder5.AddAttribute(79, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder6) => {
                            __builder6.OpenComponent<global::MatBlazor.MatExpansionPanelHeader>(80);
                            __builder6.AddAttribute(81, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder7) => {
                                // This header text is hidden together with the other panel
                                // summaries by the style block.
                                __builder7.AddContent(82, "Devices");
                            }
                            ));
                            __builder6.CloseComponent();
                        }
                        ));
                        __builder5.CloseComponent();
                        __builder5.AddMarkupContent(83, "\r\n                ");
                        __builder5.OpenComponent<global::MatBlazor.MatExpansionPanelDetails>(84);
                        __builder5.AddAttribute(85, "Style", "height: 510px;");
                        __builder5.AddAttribute(86, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder6) => {
                            // The Usb and Ftp checks are separate ifs, not an else-if
                            // chain. When SelectedTransferType is null, which happens after
                            // Back calls SelectTransferType(null), neither header nor the
                            // network controls are rendered.
                            if (SelectedTransferType == TransferType.Usb)
                            {
                                __builder6.OpenElement(87, "h5");
                                __builder6.AddContent(88, Strings.DeviceBrowser_DeviceSearch_USB_Header);
                                __builder6.CloseElement();
                            }
                            if (SelectedTransferType == TransferType.Ftp)
                            {
                                __builder6.OpenElement(89, "h5");
                                __builder6.AddContent(90, Strings.DeviceBrowser_DeviceSearch_WiFi_Header);
                                __builder6.CloseElement();
                                __builder6.OpenElement(91, "p");
                                __builder6.AddContent(92, Strings.DeviceBrowser_DeviceSearch_WiFi_Description);
                                __builder6.CloseElement();
                                // The adapter picker appears only when more than one network
                                // interface is available. With one or none, no picker is shown and
                                // the service's current interface is left as it is.
                                if (DeviceService.NetworkInterfaces.Count > 1)
                                {
                                    __builder6.OpenComponent<global::MatBlazor.MatSelect<System.String>>(93);
                                    // All network inputs are disabled while loading, while
                                    // connecting, and once connected, so the search parameters
                                    // can't change under a running operation or after a success.
                                    __builder6.AddAttribute(94, "Disabled", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Boolean>(IsLoading || IsConnecting || IsConnected));
                                    __builder6.AddAttribute(95, "FullWidth", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Boolean>(true));
                                    __builder6.AddAttribute(96, "Label", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(Strings.DeviceBrowser_DeviceSearch_Label_NetworkAdapter));
                                    __builder6.AddAttribute(97, "Value", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(SelectedNetworkInterfaceString));
                                    // Picking an entry writes SelectedNetworkInterfaceString,
                                    // whose setter calls DeviceService.SetNetworkInterface.
                                    __builder6.AddAttribute<System.String>(98, "ValueChanged", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Microsoft.AspNetCore.Components.EventCallback<System.String>>(Microsoft.AspNetCore.Components.EventCallback.Factory.Create<System.String>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback<System.String>(this, __value => SelectedNetworkInterfaceString = __value, SelectedNetworkInterfaceString))));
                                    __builder6.AddAttribute(99, "ValueExpression", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Linq.Expressions.Expression<System.Func<System.String>>>(() => SelectedNetworkInterfaceString));
                                    __builder6.AddAttribute(100, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder7) =>
                                    {
                                        // Each option uses the Description as both value and
                                        // label. If two interfaces share a description, the
                                        // setter's FirstOrDefault always maps that value to the
                                        // first of them.
                                        foreach (var networkInterface in DeviceService.NetworkInterfaces)
                                        {
                                            __builder7.OpenComponent<global::MatBlazor.MatOption<System.String>>(101);
                                            __builder7.AddAttribute(102, "Value", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(networkInterface.Description));
                                            __builder7.AddAttribute(103, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder8) => {
                                                __builder8.AddContent(104, networkInterface.Description);
                                            }
                                            ));
                                            __builder7.CloseComponent();
                                        }
                                    }
                                    ));
                                    __builder6.CloseComponent();
                                    __builder6.AddMarkupContent(105, "<br><br>");
                                }
                                __builder6.OpenComponent<ExtendedMatAutocompleteListComponent>(106);
                                // The autocomplete suggests the address history and binds the
                                // typed text to IpAddress.
                                __builder6.AddAttribute(107, "Items", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Collections.Generic.IEnumerable<System.String>>(IpAddressHistory));
                                __builder6.AddAttribute(108, "Disabled", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Boolean>(IsLoading || IsConnecting || IsConnected));
                                __builder6.AddAttribute(109, "Label", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(Strings.DeviceBrowser_DeviceSearch_Label_IpAddress));
                                __builder6.AddAttribute(110, "Value", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(IpAddress));
                                __builder6.AddAttribute<System.String>(111, "ValueChanged", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Microsoft.AspNetCore.Components.EventCallback<System.String>>(Microsoft.AspNetCore.Components.EventCallback.Factory.Create<System.String>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback<System.String>(this, __value => IpAddress = __value, IpAddress))));
                                __builder6.CloseComponent();
                                __builder6.AddMarkupContent(112, "<br>\r\n                        ");
                                __builder6.OpenElement(113, "div");
                                __builder6.AddAttribute(114, "style", "line-height: 36px;");
                                __builder6.OpenComponent<global::MatBlazor.MatButton>(115);
                                __builder6.AddAttribute(116, "Raised", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Boolean>(true));
                                __builder6.AddAttribute(117, "Disabled", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Boolean>(IsLoading || IsConnecting || IsConnected));
                                __builder6.AddAttribute(118, "Style", "margin-right: 12px;");
                                // Search passes the typed IpAddress as the identifier.
                                // RefreshDevicesInternal also adds it to the history when it isn't
                                // blank.
                                __builder6.AddAttribute(119, "OnClick", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Microsoft.AspNetCore.Components.EventCallback<Microsoft.AspNetCore.Components.Web.MouseEventArgs>>(Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, _ => RefreshDevices(IpAddress))));
                                __builder6.AddAttribute(120, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder7) => {
                                    __builder7.AddContent(121, Strings.DeviceBrowser_DeviceSearch_SearchButton_Content);
                                }
                                ));
                                __builder6.CloseComponent();
                                __builder6.AddMarkupContent(122, "\r\n                            ");
                                // The tooltip shows the Wi-Fi warning text below the Scan network
                                // button it wraps.
                                __builder6.OpenComponent<global::MatBlazor.MatTooltip>(123);
                                __builder6.AddAttribute(124, "Wrap", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Boolean>(true));
                                __builder6.AddAttribute(125, "Position", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::MatBlazor.MatTooltipPosition>(global::MatBlazor.MatTooltipPosition.Bottom));
                                __builder6.AddAttribute(126, "TooltipContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder7) => {
                                    __builder7.OpenElement(127, "div");
                                    __builder7.AddAttribute(128, "class", "mat-body2");
                                    __builder7.AddContent(129, Strings.DeviceBrowser_DeviceSearch_WiFi_Warning);
                                    __builder7.CloseElement();
                                }
                                ));
                                __builder6.AddAttribute(130, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment<global::MatBlazor.ForwardRef>)((context) => (__builder7) => {
                                    __builder7.OpenComponent<global::MatBlazor.MatButton>(131);
                                    __builder7.AddAttribute(132, "Icon", "warning");
                                    __builder7.AddAttribute(133, "Disabled", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Boolean>(IsLoading || IsConnecting || IsConnected));
                                    __builder7.AddAttribute(134, "Outlined", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Boolean>(true));
                                    // Scan network passes null, so the history is left untouched
                                    // and the service receives no identifier.
                                    __builder7.AddAttribute(135, "OnClick", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Microsoft.AspNetCore.Components.EventCallback<Microsoft.AspNetCore.Components.Web.MouseEventArgs>>(Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, _ => RefreshDevices(null))));
                                    __builder7.AddAttribute(136, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder8) => {
                                        __builder8.AddContent(137, Strings.DeviceBrowser_DeviceSearch_ScanNetworkButton_Content);
                                    }
                                    ));
                                    __builder7.CloseComponent();
                                }
                                ));
                                __builder6.CloseComponent();
                                __builder6.CloseElement();
                                __builder6.AddMarkupContent(138, "\r\n                        <br><br>");
                            }
                            // The device panel body picks one state in this order: the loading
                            // text; the device list while nothing is selected; the selected
                            // device's status card; then a no-device message once a search has
                            // run. Before the first search, with no devices and no selection,
                            // nothing is shown here.
                            if (IsLoading)
                            {
                                __builder6.OpenElement(139, "p");
                                __builder6.AddContent(140, Strings.Common_Loading);
                                __builder6.CloseElement();
                            }
                            else if (Devices.Any() && SelectedDevice == null)
                            {
                                __builder6.OpenComponent<global::MatBlazor.MatVirtualScroll<IDevice>>(141);
                                __builder6.AddAttribute(142, "Style", "height: 250px;");
                                __builder6.AddAttribute(143, "Items", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Collections.Generic.IEnumerable<IDevice>>(Devices));
                                // ItemHeight gives the virtual scroll its per-card height of 86px;
                                // the 250px viewport fits just under three cards.
                                __builder6.AddAttribute(144, "ItemHeight", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Int32>(86));
                                __builder6.AddAttribute(145, "ItemTemplate", (Microsoft.AspNetCore.Components.RenderFragment<IDevice>)((context) => (__builder7) => {
                                    __builder7.OpenComponent<global::MatBlazor.MatCard>(146);
                                    __builder7.AddAttribute(147, "Style", "border: 1px solid #002E60;");
                                    __builder7.AddAttribute(148, "Stroke", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Boolean>(true));
                                    // Clicking anywhere on a card starts the connection through
                                    // SelectDevice with that card's device.
                                    __builder7.AddAttribute(149, "onmouseup", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => SelectDevice(context)));
                                    __builder7.AddAttribute(150, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder8) => {
                                        __builder8.OpenComponent<global::MatBlazor.MatCardContent>(151);
                                        __builder8.AddAttribute(152, "Style", "padding: 1rem;");
                                        __builder8.AddAttribute(153, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder9) => {
                                            __builder9.OpenElement(154, "div");
                                            __builder9.AddAttribute(155, "class", "mat-body1");
                                            __builder9.AddContent(156, context.Name);
                                            __builder9.CloseElement();
                                            // The name line is always shown; the grey identifier
                                            // line only when the identifier is not empty.
                                            if (string.IsNullOrEmpty(context.Identifier) == false)
                                            {
                                                __builder9.OpenElement(157, "div");
                                                __builder9.AddAttribute(158, "class", "mat-body2");
                                                __builder9.AddAttribute(159, "style", "color: darkgray;");
                                                __builder9.AddContent(160, context.Identifier);
                                                __builder9.CloseElement();
                                            }
                                        }
                                        ));
                                        __builder8.CloseComponent();
                                    }
                                    ));
                                    __builder7.CloseComponent();
                                }
                                ));
                                __builder6.CloseComponent();
                            }
                            else if (SelectedDevice != null)
                            {
                                __builder6.OpenComponent<global::MatBlazor.MatPaper>(161);
                                __builder6.AddAttribute(162, "Elevation", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Int32>(2));
                                __builder6.AddAttribute(163, "Style", "margin-top: 2rem; padding: 1rem;");
                                __builder6.AddAttribute(164, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder7) => {
                                    __builder7.OpenElement(165, "div");
                                    __builder7.AddAttribute(166, "class", "mat-layout-grid");
                                    __builder7.OpenElement(167, "div");
                                    __builder7.AddAttribute(168, "class", "mat-layout-grid-inner");
                                    __builder7.OpenElement(169, "div");
                                    __builder7.AddAttribute(170, "class", "mat-layout-grid-cell mat-layout-grid-cell-span-1");
                                    // The icon cell shows a spinner while connecting, a green
                                    // check after success, and a red cancel icon for a failed
                                    // attempt.
                                    if (IsConnecting)
                                    {
                                        __builder7.OpenComponent<global::MatBlazor.MatProgressCircle>(171);
                                        __builder7.AddAttribute(172, "Indeterminate", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Boolean>(true));
                                        __builder7.AddAttribute(173, "Size", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::MatBlazor.MatProgressCircleSize>(global::MatBlazor.MatProgressCircleSize.Small));
                                        __builder7.CloseComponent();
                                    }
                                    else if (IsConnected)
                                    {
                                        __builder7.OpenComponent<global::MatBlazor.MatIcon>(174);
                                        __builder7.AddAttribute(175, "Icon", "check_circle");
                                        __builder7.AddAttribute(176, "Style", "color: #1C9423; font-size: 34px; margin-top: 5px;");
                                        __builder7.CloseComponent();
                                    }
                                    else
                                    {
                                        __builder7.OpenComponent<global::MatBlazor.MatIcon>(177);
                                        __builder7.AddAttribute(178, "Icon", "cancel");
                                        __builder7.AddAttribute(179, "Style", "color: #b00020; font-size: 34px; margin-top: 5px;");
                                        __builder7.CloseComponent();
                                    }
                                    __builder7.CloseElement();
                                    __builder7.AddMarkupContent(180, "\r\n                                        ");
                                    __builder7.OpenElement(181, "div");
                                    __builder7.AddAttribute(182, "class", "mat-layout-grid-cell mat-layout-grid-cell-span-11");
                                    __builder7.OpenElement(183, "div");
                                    __builder7.AddAttribute(184, "class", "mat-body1");
                                    __builder7.AddContent(185, SelectedDevice.Name);
                                    __builder7.CloseElement();
                                    if (string.IsNullOrEmpty(SelectedDevice.Identifier) == false)
                                    {
                                        __builder7.OpenElement(186, "div");
                                        __builder7.AddAttribute(187, "class", "mat-body2");
                                        __builder7.AddAttribute(188, "style", "color: darkgray;");
                                        __builder7.AddContent(189, SelectedDevice.Identifier);
                                        __builder7.CloseElement();
                                    }
                                    __builder7.CloseElement();
                                    if (string.IsNullOrEmpty(ErrorMessage) == false)
                                    {
                                        __builder7.OpenElement(190, "div");
                                        __builder7.AddAttribute(191, "class", "mat-layout-grid-cell mat-layout-grid-cell-span-12");
                                        __builder7.OpenComponent<global::MatBlazor.MatDivider>(192);
                                        __builder7.CloseComponent();
                                        __builder7.AddMarkupContent(193, "\r\n                                                <br>\r\n                                                ");
                                        __builder7.OpenElement(194, "div");
                                        __builder7.AddAttribute(195, "class", "mat-body2");
                                        // The cast to MarkupString renders the USB description's
                                        // HTML. The no-device message further down instead strips
                                        // the <br /> tags from the same string, because it adds
                                        // the text as plain content.
                                        __builder7.AddContent(196, (Microsoft.AspNetCore.Components.MarkupString)ErrorMessage);
                                        __builder7.CloseElement();
                                        __builder7.CloseElement();
                                    }
                                    __builder7.CloseElement();
                                    __builder7.CloseElement();
                                }
                                ));
                                __builder6.CloseComponent();
                            }
                            else if (HasSearched)
                            {
                                __builder6.OpenElement(197, "p");
                                __builder6.AddContent(198, Strings.DeviceBrowser_DeviceSearch_NoDeviceFound_Header);
                                __builder6.CloseElement();
                                // The Ftp and Usb descriptions are separate checks on the transfer
                                // type; the header line above is shown for both.
                                if (SelectedTransferType == TransferType.Ftp)
                                {
                                    __builder6.OpenElement(199, "p");
                                    __builder6.AddContent(200, Strings.DeviceBrowser_DeviceSearch_NoDeviceFound_WiFi_Description);
                                    __builder6.CloseElement();
                                }
                                if (SelectedTransferType == TransferType.Usb)
                                {
                                    __builder6.OpenElement(201, "p");
                                    __builder6.AddContent(202, Strings.DeviceBrowser_DeviceSearch_NoDeviceFound_USB_Description.Replace("<br />", ""));
                                    __builder6.CloseElement();
                                }
                            }
                        }
                        ));
                        __builder5.CloseComponent();
                    }
                    ));
                    __builder4.CloseComponent();
                }
                ));
                __builder3.CloseComponent();
            }
            ));
            __builder2.CloseComponent();
            __builder2.AddMarkupContent(203, "\r\n    ");
            __builder2.OpenComponent<global::MatBlazor.MatDialogActions>(204);
            __builder2.AddAttribute(205, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder3) => {
                // Once connected, the actions shrink to a single Close button. Otherwise Back
                // (only where the type can be switched and the device step is showing) and Cancel
                // are shown, both disabled while loading or connecting.
                if (IsConnected)
                {
                    __builder3.OpenComponent<global::MatBlazor.MatButton>(206);
                    __builder3.AddAttribute(207, "Raised", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Boolean>(true));
                    __builder3.AddAttribute(208, "OnClick", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Microsoft.AspNetCore.Components.EventCallback<Microsoft.AspNetCore.Components.Web.MouseEventArgs>>(Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, _ => Close())));
                    __builder3.AddAttribute(209, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder4) => {
                        __builder4.AddContent(210, Strings.Common_Close);
                    }
                    ));
                    __builder3.CloseComponent();
                }
                else
                {
                    if (ShowDeviceSelection && CanSwitchTransferType)
                    {
                        __builder3.OpenComponent<global::MatBlazor.MatButton>(211);
                        __builder3.AddAttribute(212, "Disabled", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Boolean>(IsLoading || IsConnecting));
                        // Back reopens the type selection and clears the device, the results and
                        // the search flag through SelectTransferType(null).
                        __builder3.AddAttribute(213, "OnClick", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Microsoft.AspNetCore.Components.EventCallback<Microsoft.AspNetCore.Components.Web.MouseEventArgs>>(Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, _ => SelectTransferType(null))));
                        __builder3.AddAttribute(214, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder4) => {
                            __builder4.AddContent(215, Strings.Common_Back);
                        }
                        ));
                        __builder3.CloseComponent();
                    }

                    __builder3.OpenComponent<global::MatBlazor.MatButton>(216);
                    __builder3.AddAttribute(217, "Disabled", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Boolean>(IsLoading || IsConnecting));
                    __builder3.AddAttribute(218, "OnClick", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Microsoft.AspNetCore.Components.EventCallback<Microsoft.AspNetCore.Components.Web.MouseEventArgs>>(Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, _ => Close())));
                    __builder3.AddAttribute(219, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder4) => {
                        __builder4.AddContent(220, Strings.Common_Cancel);
                    }
                    ));
                    __builder3.CloseComponent();
                }
            }
            ));
            __builder2.CloseComponent();
        }
        ));
        __builder.CloseComponent();
    }
}
