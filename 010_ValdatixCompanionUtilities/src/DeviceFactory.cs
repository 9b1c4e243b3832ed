/*
 * Discovers devices for the chosen transfer type. FTP finds WiFi devices by checking which IP
 * addresses answer on port 2581, and any other type lists connected USB media devices. With no
 * search identifier, every address of the network interface is tried; with one, it must parse as
 * an IP address and only that address is checked. Errors are logged, passed to the optional
 * callback and end the search, returning what was collected so far. The result can be empty but is
 * never null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using DRATELIO.Common.Logging.Interface;
using MediaDevices;
using Valdatix.Companion.Declarations.Enums;
using Valdatix.Companion.Declarations.Interfaces;
using Valdatix.Companion.Declarations.Models;

namespace Valdatix.Companion.Utilities;

public static class DeviceFactory
{
    private static readonly INetwork m_localNetwork = new LocalNetwork();

    public static async Task<IReadOnlyCollection<IDevice>> GetDevices(string searchIdentifier, TransferType transferType, NetworkCardInterface networkInterface, Action<Exception> exceptionCallback, ILogger logger) 
    {
        var deviceList = new List<IDevice>();

        try
        {
            switch (transferType)
            {
                // Without a network interface there is nothing to scan, so FTP yields an empty
                // list.
                case TransferType.Ftp when networkInterface is null:
                    return deviceList;
                case TransferType.Ftp:
                {
                    switch (searchIdentifier)
                    {
                        case null:
                        {
                            // When OsInformation.IsOsx is true, the ping pass is skipped and every
                            // address is port-scanned. Otherwise a ping first narrows the list to
                            // responding hosts.
                            if (OsInformation.IsOsx)
                            {
                                deviceList.AddRange((await m_localNetwork.ScanPortAsync(2581, networkInterface.AllAvailableIpAddresses)).Select(ipAddress => new WifiDevice(ipAddress, logger)));
                            }
                            else
                            {
                                var validIpAddresses = await m_localNetwork.MultiPingAsync(networkInterface.AllAvailableIpAddresses);

                                deviceList.AddRange((await m_localNetwork.ScanPortAsync(2581, validIpAddresses)).Select(ipAddress => new WifiDevice(ipAddress, logger)));
                            }

                            break;
                        }
                        default:
                        {
                            // An identifier that is not an IP address, such as a host name, is not
                            // resolved and yields an empty list.
                            if(!IPAddress.TryParse(searchIdentifier, out var ipAddress)) 
                                return deviceList;

                            deviceList.AddRange((await m_localNetwork.ScanPortAsync(2581, new[] {ipAddress})).Select(ipAddress => new WifiDevice(ipAddress, logger)));

                            break;
                        }
                    }
                    break;
                }
                default:
                {
                    var mediaDevices = MediaDevice.GetDevices().ToArray();
                    if (mediaDevices.Any())
                    {
                        deviceList.AddRange(mediaDevices.Select(mediaDevice => new UsbDevice(mediaDevice, logger)));
                    }

                    break;
                }
            }
        }
        catch (Exception exception)
        {
            logger.LogError(typeof(DeviceFactory), "Error while trying to receive devices", exception);
            exceptionCallback?.Invoke(exception);
        }

        return deviceList;
    }
}
