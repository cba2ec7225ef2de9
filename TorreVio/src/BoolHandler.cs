using System.Runtime.InteropServices;

namespace TorreVio {
    /// <summary>
    /// Handler for events that pass one new true or false value, such as OnlineChanged.
    /// </summary>
    public delegate void BoolHandler([MarshalAs(UnmanagedType.U1)] bool value);
}
