using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace TorreVio {
    // ReSharper disable once InconsistentNaming
    public interface IDataStore {
        /// <summary>
        /// Valid once the store is reached; Devices is empty until the user has logged in.
        /// </summary>
        bool Valid { [return: MarshalAs(UnmanagedType.U1)] get; }
        bool HasDevices { [return: MarshalAs(UnmanagedType.U1)] get; }
        List<IDevice> Devices { get; }
    }
}
