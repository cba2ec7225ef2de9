/*
 * Obsolete saved panel kinds with explicit values, Empty as 0 and Image as 5. Because the values
 * are not contiguous, casting other integers gives unnamed values.
 */
using System;

namespace TorreVio {
    // ReSharper disable once InconsistentNaming

#pragma warning disable CS0618 // Type or member is obsolete
    [Obsolete("Undocumented feature, do not use")]
#pragma warning restore CS0618 // Type or member is obsolete
    public enum SavedPanelType {
        Empty = 0,
        Image = 5
    }
}
