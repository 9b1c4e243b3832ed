/*
 * Describes a network adapter's network, computed once from its address and subnet mask. It also
 * holds the usable host addresses, which the range finder produces between the first and last
 * usable address.
 */
using Valdatix.Companion.Declarations.Interfaces;
using System.Collections.Generic;
using System.Net;
using IPNetwork = System.Net.IPNetwork2;

namespace Valdatix.Companion.Declarations.Models
{
    public class NetworkCardInterface
    {
        public NetworkCardInterface(IRangeFinder rangeFinder, string description, IPAddress localIpAddress, IPAddress subnetMask)
        {
            Description = description;

            Network = IPNetwork.Parse(localIpAddress, subnetMask);
            AllAvailableIpAddresses = rangeFinder.GetIpRange(Network.FirstUsable, Network.LastUsable);
        }

        public IPAddress FirstUsable => Network.FirstUsable;
        public IPAddress LastUsable => Network.LastUsable;
        public IPAddress Broadcast => Network.Broadcast;
        public IEnumerable<IPAddress> AllAvailableIpAddresses { get; }
        public string Description { get; }

        protected IPNetwork Network { get; }
    }
}
