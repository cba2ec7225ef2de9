/*
 * Reports a license's validity, class, vendor id and gateway flag, and raises InfoChanged. Its
 * boolean getters return one-byte marshaled values.
 */
using System.Runtime.InteropServices;

namespace TorreVio {
    // ReSharper disable once InconsistentNaming
    public interface ILicenseAbilities {
        event VoidHandler InfoChanged;
        bool Valid { [return: MarshalAs(UnmanagedType.U1)] get; }
        uint Class { get; }
        string VendorId { get; }
        bool Gateway { [return: MarshalAs(UnmanagedType.U1)] get; }
    }
}
