/*
 * Flag set of stream overlay options with one bit each, combined with bitwise OR; for example,
 * DeviceName | ImageTime is 1 + 4 = 5.
 */
using System;

namespace TorreVio {
    [Flags]
    public enum Overlay {
        None            = 0,
        DeviceName      = 1 << 0x0,
        CameraLocation  = 1 << 0x1,
        ImageTime       = 1 << 0x2,
        RecordingSymbol = 1 << 0x3,
        Motion          = 1 << 0x4,
        LicensePlate    = 1 << 0x5,
        Analytics       = 1 << 0x6
    }
}
