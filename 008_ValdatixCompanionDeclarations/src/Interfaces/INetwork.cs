using Valdatix.Companion.Declarations.Models;
using System.Net;

namespace Valdatix.Companion.Declarations.Interfaces;

/// <summary>
/// Network interface.
/// </summary>
public interface INetwork
{
    /// <summary>
    /// Returns all network interfaces of current computer.
    /// </summary>
    /// <returns>The list of interfaces.</returns>
    IEnumerable<NetworkCardInterface> GetNetworkCardInterfaces();

    /// <summary>
    /// Pings all IP addresses in the collection asynchronously.
    /// </summary>
    /// <param name="allAvailableIpAddresses">The IP addresses to ping.</param>
    /// <returns>All available IP addresses.</returns>
    Task<IEnumerable<IPAddress>> MultiPingAsync(
        IEnumerable<IPAddress> allAvailableIpAddresses);

    /// <summary>
    /// Scans the specified IP range for open ports.
    /// </summary>
    /// <param name="port">The port to scan.</param>
    /// <param name="ipRange">The IP range to scan.</param>
    /// <returns>The list of connected IP address on the specified port.</returns>
    Task<IEnumerable<IPAddress>> ScanPortAsync(
        int port,
        IEnumerable<IPAddress> ipRange);
}
