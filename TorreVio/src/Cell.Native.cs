/*
 * Wraps a native grid cell and reads its position and span through the native half made in the
 * constructor; FinalizeGuiT_ frees that half.
 */
namespace TorreVio
{
    internal partial class Cell
    {
        /// <summary>
        /// Unlike Bookmark, no callback is registered here, so FinalizeGuiT_ has nothing to unhook
        /// before freeing.
        /// </summary>
        public unsafe Cell(Galrarel.ICell pNative)
        {
            m_pNativeImpl = NativeImpl.Create<CellNativeImpl>(pNative);
        }

        public virtual unsafe uint Row => m_pNativeImpl->Cell.Row;

        public virtual unsafe uint Column => m_pNativeImpl->Cell.Column;

        public virtual unsafe uint RowSpan => m_pNativeImpl->Cell.RowSpan;

        public virtual unsafe uint ColumnSpan => m_pNativeImpl->Cell.ColumnSpan;

        /// <summary>
        /// Frees the native half.
        /// </summary>
        private unsafe void FinalizeGuiT_()
        {
            NativeImpl.Delete(ref m_pNativeImpl);
        }
    }
}
