using System.Net;

namespace TorreVio {
    /// <summary>
    /// One address of a server network interface, with its subnet mask.
    /// </summary>
    public struct NetworkInterfaceAddress {
        public IPAddress Address;
        public IPAddress SubnetMask;
    }
}
