/*
 * Flag set of the pan, tilt and zoom control features a device reports, with one bit per feature
 * from bit 0 to bit 17, combined with OR. For example, HasPresets | HasContinuousPanTilt is 0x40 |
 * 0x400 = 0x440. None, at zero, means no feature is reported.
 */
using System;

namespace TorreVio {
    [Flags]
    public enum PtzCapapabilities {
        None                   = 0,
        HasIrisControl         = 1 << 0x0,
        HasFocusControl        = 1 << 0x1,
        HasFocusDiscrete       = 1 << 0x2,
        HasZoomControl         = 1 << 0x3,
        HasPanTilt             = 1 << 0x4,
        HasSimPanTilt          = 1 << 0x5,
        HasPresets             = 1 << 0x6,
        HasPatterns            = 1 << 0x7,
        HasAux                 = 1 << 0x8,
        HasMenu                = 1 << 0x9,
        HasContinuousPanTilt   = 1 << 0xA,
        HasContinuousZoom      = 1 << 0xB,
        HasRelativePanTilt     = 1 << 0xC,
        HasRelativeZoom        = 1 << 0xD,
        HasRelativeFovPanTilt  = 1 << 0xE,
        HasRelativeFovZoom     = 1 << 0xF,
        HasAbsolutePanTilt     = 1 << 0x10,
        HasAbsoluteZoom        = 1 << 0x11
    }
}
