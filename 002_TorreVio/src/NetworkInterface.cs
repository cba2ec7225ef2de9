using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace TorreVio
{
    internal class NetworkInterface : INetworkInterface, IDisposable
    {
        private void ReleaseManaged()
        {
        }

        private void ReleaseUnmanaged()
        {
        }

        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                // The finally block disposes the native handle even when ReleaseManaged throws.
                try
                {
                    ReleaseManaged();
                }
                finally
                {
                    ((IDisposable)m_pNativeNetworkInterface).Dispose();
                }
                // Returning here means ReleaseUnmanaged runs only when disposing is false.
                return;
            }
            ReleaseUnmanaged();
        }
        public void Dispose()
        {
            Dispose(true);
            // Skips finalization once the handle has been released.
            GC.SuppressFinalize(this);
        }

        private readonly Owl.asb m_pNativeNetworkInterface;
    }
}
