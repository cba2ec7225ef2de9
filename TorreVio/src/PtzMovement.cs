/*
 * Flags for which parts a PTZ movement covers: PanTilt is 1, Zoom is 2, and both together are 3.
 */
using System;

namespace TorreVio {
    [Flags]
    public enum PtzMovement {
        None = 0,
        PanTilt = 1 << 0x0,
        Zoom = 1 << 0x1
    }
}
