namespace TorreVio
{
    internal partial class Backup
    {
        /// <summary>
        /// Leaves the native backup's callback and frees the native half.
        /// </summary>
        private unsafe void DisposeUnmanaged()
        {
            if (m_pNativeImpl != null)
            {
                m_pNativeImpl->Backup.SetCallback(null);
                NativeImpl.Delete(ref m_pNativeImpl);
            }
        }
    }
}
