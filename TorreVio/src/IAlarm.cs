/*
 * Exposes an alarm item's Enable flag, which can be read and set; across the native boundary the
 * flag is marshaled as a one-byte value.
 */
using System.Runtime.InteropServices;

namespace TorreVio {
    // ReSharper disable once InconsistentNaming
    public interface IAlarm : IItem {
        bool Enable { [return: MarshalAs(UnmanagedType.U1)] get; [param: MarshalAs(UnmanagedType.U1)] set; }
    }
}
