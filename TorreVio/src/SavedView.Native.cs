using System.Collections.Generic;

namespace TorreVio
{
    internal partial class SavedView
    {
        public virtual unsafe string SavedViewId => m_pNativeImpl->SavedView.SavedViewId;

        public virtual unsafe string Name => m_pNativeImpl->SavedView.Name;

        public virtual unsafe uint LogicalId => m_pNativeImpl->SavedView.LogicalId;

        /// <summary>
        /// Wraps the native view's layout and panels afresh; the map is keyed by panel Uuid.
        /// </summary>
        private unsafe void UpdatePanelsAndLayouts_()
        {
            Galrarel.ISavedView pNative = m_pNativeImpl->SavedView;
            Dictionary<string, ISavedPanel> savedPanelMap = new Dictionary<string, ISavedPanel>();
            foreach (Galrarel.ISavedPanel panel in pNative.SavedPanels)
            {
                savedPanelMap[panel.Uuid] = new SavedPanel(panel);
            }
            m_pLayout = new Layout(pNative.Layout);
            m_savedPanelMap = savedPanelMap;
        }

        /// <summary>
        /// Leaves the native view's callback and frees the native half.
        /// </summary>
        private unsafe void FinalizeGuiT_()
        {
            if (m_pNativeImpl != null)
            {
                m_pNativeImpl->SavedView.SetCallback(null);
                NativeImpl.Delete(ref m_pNativeImpl);
            }
        }
    }
}
