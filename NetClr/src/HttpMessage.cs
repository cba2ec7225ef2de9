/*
 * Wraps an HttpMessageProxy supplied by code inside the assembly, lets callers set the HTTP
 * version on the message's start line, and disposes the proxy through the dispose pattern.
 */
using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace NetClr
{
    public class HttpMessage : IDisposable
    {
        #region Data Members
        /// <summary>
        /// Protected so derived types reach the same proxy, which Dispose releases.
        /// </summary>
        protected readonly unsafe EagleClr.HttpMessageProxy m_pHttpMessage;
        #endregion

        #region Constructors
        internal HttpMessage(
            EagleClr.HttpMessageProxy pHttpMessage
            )
        {
            m_pHttpMessage = pHttpMessage;
        }
        #endregion

        #region Interface Methods
        /// <summary>
        /// Write-only: the value is converted with ToNativeVersion and stored on the start line
        /// obtained from the proxy's reference.
        /// </summary>
        public unsafe HttpVersion HttpVersion {
            set
            {
                Module1.SetVersion(Module1.GetStartLine(m_pHttpMessage.GetRef()),
                    Module1.ToNativeVersion(value));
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
            if (disposing)
            {
                try
                {
                    CleanupManaged();
                }
                finally
                {
                    // Runs in finally so the proxy is released even when CleanupManaged throws.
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
