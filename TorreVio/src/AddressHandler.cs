using System.Net;

namespace TorreVio {
    /// <summary>
    /// Handler for events that pass a new address, such as AddressChanged.
    /// </summary>
    public delegate void AddressHandler(IPAddress address);
}
