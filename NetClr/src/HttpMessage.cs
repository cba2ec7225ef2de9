using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace NetClr
{
    /// <summary>
    /// Wraps a native HTTP message handle, which is released only through Dispose.
    /// </summary>
    public class HttpMessage : IDisposable
    {
        #region Data Members
        protected readonly unsafe EagleClr.ac m_pHttpMessage;
        #endregion

        #region Constructors
        internal HttpMessage(
            EagleClr.ac pHttpMessage
            )
        {
            m_pHttpMessage = pHttpMessage;
        }
        #endregion

        #region Interface Methods
        public unsafe HttpVersion HttpVersion {
            set
            {
                Module1.fdy(Module1.fei(m_pHttpMessage.GetRef()),
                    Module1.eoi(value));
            }
        }
        #endregion

        #region Dispose Methods
        public void CleanupManaged()
        {
        }

        [HandleProcessCorruptedStateExceptions()]
        protected virtual void Dispose(
            [MarshalAs(UnmanagedType.U1)] bool disposing
        )
        {
            // The native handle is released only on the disposing path; a call with false releases
            // nothing.
            if (disposing)
            {
                try
                {
                    CleanupManaged();
                }
                finally
                {
                    // This runs in finally so the native message handle is released even when
                    // CleanupManaged throws.
                    m_pHttpMessage.Dispose();
                }
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
