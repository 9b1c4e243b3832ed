/*
 * Lists every IPv4 address from a start to an end address, both included. Each address is packed
 * into a big-endian uint, the range is walked by incrementing, and each number's bytes are
 * reversed back before building an IPAddress.
 */
using Valdatix.Companion.Declarations.Interfaces;
using System.ComponentModel;
using System.Linq;
using System.Net;
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Net.NetworkInformation;

namespace Valdatix.Companion.Utilities
{
    /// <summary>
    /// Helper class to find device on network
    /// </summary>
    public class RangeFinder : IRangeFinder
    {
        /// <inheritdoc />
        public IEnumerable<IPAddress> GetIpRange(IPAddress startIp, IPAddress endIp)
        {
            var startAddress = startIp.GetAddressBytes();
            var endAddress = endIp.GetAddressBytes();
            var sIp = ConvertToUint(startAddress);
            var eIp = ConvertToUint(endAddress);

            // If the start is above the end, nothing is yielded.
            while (sIp <= eIp)
            {
                // The IPAddress numeric constructor reads the value's bytes from memory. Reversing
                // them on a little-endian host puts the first octet first.
                yield return new IPAddress(ReverseBytesArray(sIp));
                sIp++;
            }
        }

        /// <summary>
        /// Reverses given bytes array
        /// </summary>
        /// <param name="ip">The ip.</param>
        /// <returns>Returns reversed array</returns>
        protected uint ReverseBytesArray(uint ip)
            => (uint)BitConverter.ToInt32(BitConverter.GetBytes(ip).Reverse().ToArray(), 0);

        /// <summary>
        /// Converts ip address to uint for comparison
        /// </summary>
        /// <param name="ipBytes">The ip bytes.</param>
        /// <returns>unit</returns>
        protected uint ConvertToUint(byte[] ipBytes)
        {
            var converter = new ByteConverter();
            uint res = 0;
            var bits = 24;
            foreach (var t in ipBytes)
            {
                if (res == 0)
                {
                    res = (uint) converter.ConvertTo(t, typeof(uint))! << bits;
                    bits -= 8;
                }
                else if (bits >= 8)
                {
                    res += (uint) converter.ConvertTo(t, typeof(uint))! << bits;
                    bits -= 8;
                }
                else
                {
                    res += (uint) converter.ConvertTo(t, typeof(uint))!;
                    bits -= 8;
                }
            }
            return res;
        }
    }
}
