/*
 * Flag set of video overlay options with one bit each; for example, CameraName | Timestamp is 1 +
 * 4 = 5, and None is zero.
 */
using System;

namespace TorreVio {
    [Flags]
    public enum VideoOverlayOption {
        None           = 0,
        CameraName     = 1 << 0,
        CameraLocation = 1 << 1,
        Timestamp      = 1 << 2,
        Analytics      = 1 << 3
    }
}
