using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace TorreVio
{
    internal class Transaction : ITransaction, IDisposable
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
                // The native transaction handle is disposed even if ReleaseManaged throws.
                try
                {
                    ReleaseManaged();
                }
                finally
                {
                    ((IDisposable)m_pNativeTransaction).Dispose();
                }
                return;
            }
            // With disposing false, the native handle is left untouched and only ReleaseUnmanaged
            // runs.
            ReleaseUnmanaged();
        }

        public void Dispose()
        {
            Dispose(true);
            // No finalization is needed after Dispose(true).
            GC.SuppressFinalize(this);
        }
        protected readonly Owl.asz m_pNativeTransaction;
    }
}
