/*
 * Describes a grid cell by its row and column and by how many rows and columns it spans. The
 * interface is marked Obsolete, so any code that uses it gets compiler warning CS0618.
 */
using System;

namespace TorreVio {
    // ReSharper disable once InconsistentNaming

#pragma warning disable CS0618 // Type or member is obsolete
    [Obsolete("Undocumented feature, do not use")]
#pragma warning restore CS0618 // Type or member is obsolete
    public interface ICell {
        uint Row { get; }
        uint Column { get; }
        uint RowSpan { get; }
        uint ColumnSpan { get; }
    }
}
