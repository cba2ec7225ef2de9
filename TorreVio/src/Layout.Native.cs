/*
 * Wraps a native layout: the native object sits in a native half reached through m_pNativeImpl,
 * each property reads from it on every access, and the cells are wrapped once, when the layout is
 * made.
 */
using System.Collections.Generic;

namespace TorreVio
{
    internal partial class Layout
    {
        public unsafe Layout(Galrarel.ILayout pNative)
        {
            m_pNativeImpl = NativeImpl.Create<LayoutNativeImpl>(pNative);
            m_cells = new List<Cell>();
            foreach (Galrarel.ICell cell in pNative.Cells)
            {
                m_cells.Add(new Cell(cell));
            }
        }

        public virtual unsafe uint Rows => m_pNativeImpl->Layout.Rows;

        public virtual unsafe uint Columns => m_pNativeImpl->Layout.Columns;

        public virtual unsafe string Description => m_pNativeImpl->Layout.Description;

        /// <summary>
        /// Disposes the cells this layout made and frees the native half.
        /// </summary>
        private unsafe void ReleaseNative()
        {
            // The cells are disposed before the native half is freed.
            foreach (Cell cell in m_cells)
            {
                cell.Dispose();
            }
            NativeImpl.Delete(ref m_pNativeImpl);
        }
    }
}
