/*
 * Wraps a native saved panel. The constructor puts it in an unmanaged holder, each property reads
 * straight through that holder, and FinalizeGuiT_ deletes the holder.
 */
namespace TorreVio
{
    internal partial class SavedPanel
    {
        public unsafe SavedPanel(Galrarel.ISavedPanel pNative)
        {
            m_pNativeImpl = NativeImpl.Create<SavedPanelNativeImpl>(pNative);
        }

        public virtual unsafe string Uuid => m_pNativeImpl->SavedPanel.Uuid;

        public virtual unsafe string Description => m_pNativeImpl->SavedPanel.Description;

        /// <summary>
        /// The native type is cast numerically, so SavedPanelType has to keep the native
        /// enumeration's numbers.
        /// </summary>
        public virtual unsafe SavedPanelType Type => (SavedPanelType)m_pNativeImpl->SavedPanel.Type;

        public virtual unsafe uint Position => m_pNativeImpl->SavedPanel.Position;

        /// <summary>
        /// Frees the native half.
        /// </summary>
        private unsafe void FinalizeGuiT_()
        {
            NativeImpl.Delete(ref m_pNativeImpl);
        }
    }
}
