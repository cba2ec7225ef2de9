/*
 * Builds the managed bookmark over a native one and registers a callback proxy with it.
 * FinalizeGuiT_ undoes that registration before freeing the native half.
 */
namespace TorreVio
{
    internal partial class Bookmark
    {
        public Bookmark(Galrarel.IBookmark pNative)
        {
            m_pNativeFactory = new Owl.NativeFactory(pNative);
            m_pCbProxy = new BookmarkCbProxy(this);
            unsafe
            {
                m_pNativeImpl = NativeImpl.Create<BookmarkNativeImpl>(pNative);
            }
            pNative.SetCallback(m_pCbProxy);
        }

        /// <summary>
        /// Leaves the native bookmark's callback and frees the native half.
        /// </summary>
        private unsafe void FinalizeGuiT_()
        {
            if (m_pNativeImpl != null)
            {
                // The callback is cleared first, so the native bookmark stops calling the proxy
                // before the native half is deleted.
                m_pNativeImpl->Bookmark.SetCallback(null);
                NativeImpl.Delete(ref m_pNativeImpl);
            }
        }
    }
}
