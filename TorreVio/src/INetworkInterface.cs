using System.Collections.Generic;
using System.Net;

namespace TorreVio {
    // ReSharper disable once InconsistentNaming
    public interface INetworkInterface {
        /// <summary>
        /// Kinds of network link a server interface may report; the values follow declaration order
        /// from zero.
        /// </summary>
        public enum NetworkInterfaceType {
            Other,
            Localhost,
            Ethernet,
            IEEE80211,
            IEEE1394,
            Loopback,
            TokenRing,
            PPP,
            /// <summary>
            /// Asynchronous Transfer Mode
            /// </summary>
            ATM,
            Tunnel,
        }

        NetworkInterfaceType InterfaceType { get; }
        /// <summary>
        /// Speed in bits/second
        /// </summary>
        ulong InterfaceSpeedBitsPerSec { get; }
        /// <summary>
        /// Maximum interface packet size in bits
        /// </summary>
        ushort MTUBits { get; }
        /// <summary>
        /// Capacities are in bytes per second, a different unit from InterfaceSpeedBitsPerSec.
        /// </summary>
        ulong RxCapacityBytesPerSec { get; }
        ulong TxCapacityBytesPerSec { get; }
        List<NetworkInterfaceAddress> Addresses { get; }
        List<IPAddress> Gateways { get; }
        string Name { get; }
        string Description { get; }
        string FriendlyName { get; }
        string PhysicalAddress { get; }
    }
}
