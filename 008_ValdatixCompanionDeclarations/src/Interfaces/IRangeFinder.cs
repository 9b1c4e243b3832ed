using System.Net;

namespace Valdatix.Companion.Declarations.Interfaces;

/// <summary>
/// Range finder.
/// </summary>
public interface IRangeFinder
{
    /// <summary>
    /// Gets an IP V4 range from the specified IP range.
    /// </summary>
    /// <param name="startIp">The start IP.</param>
    /// <param name="endIp">The end IP.</param>
    /// <returns>The list of IP addresses.</returns>
    IEnumerable<IPAddress> GetIpRange(
        IPAddress startIp,
        IPAddress endIp);
}
