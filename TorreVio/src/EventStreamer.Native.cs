namespace TorreVio
{
    internal partial class EventStreamer
    {
        /// <summary>
        /// Frees the native half.
        /// </summary>
        private unsafe void DisposeUnmanaged()
        {
            NativeImpl.Delete(ref m_pNativeImpl);
        }
    }
}
