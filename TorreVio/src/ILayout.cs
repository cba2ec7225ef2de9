/*
 * Describes a grid layout by its row and column counts, a description and its list of cells. Both
 * this interface and ICell are marked Obsolete, so any use of either raises compiler warning
 * CS0618.
 */
using System;
using System.Collections.Generic;

namespace TorreVio {
    // ReSharper disable once InconsistentNaming

#pragma warning disable CS0618 // Type or member is obsolete
    [Obsolete("Undocumented feature, do not use")]
#pragma warning restore CS0618 // Type or member is obsolete
    public interface ILayout {
        uint Rows { get; }
        uint Columns { get; }
        string Description { get; }
        List<ICell> Cells { get; }
    }
}
