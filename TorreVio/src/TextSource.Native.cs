/*
 * Gives TextSource read-only access to a native text source. Each property reads through the
 * holder in m_pNativeImpl, with State mapped by Helper.ToTextSourceState. FinalizeGuiT_ detaches
 * the callback and deletes the holder, but only while a holder exists.
 */
namespace TorreVio
{
    internal partial class TextSource
    {
        public virtual unsafe bool Valid => m_pNativeImpl->TextSource.Valid;

        public virtual unsafe string ReportingNvrUuid => m_pNativeImpl->TextSource.ReportingNvrUuid;

        public virtual unsafe string ReportingDataStoreUuid => m_pNativeImpl->TextSource.ReportingDataStoreUuid;

        public virtual unsafe string TextSourceId => m_pNativeImpl->TextSource.TextSourceId;

        public virtual unsafe string Name => m_pNativeImpl->TextSource.Name;

        public virtual unsafe TextSourceState State => Helper.ToTextSourceState(m_pNativeImpl->TextSource.State);

        /// <summary>
        /// Leaves the native text source's callback and frees the native half.
        /// </summary>
        private unsafe void FinalizeGuiT_()
        {
            if (m_pNativeImpl != null)
            {
                m_pNativeImpl->TextSource.SetCallback(null);
                NativeImpl.Delete(ref m_pNativeImpl);
            }
        }
    }
}
