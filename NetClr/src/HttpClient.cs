/*
 * Holds an EagleClr.HttpClientProxy and releases it through the dispose pattern when Dispose is
 * called.
 */
using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace NetClr
{
    public partial class HttpClient : IDisposable
    {
        #region Data Members
        private readonly unsafe EagleClr.HttpClientProxy m_pHttpClientProxy;
        #endregion

        #region Constructors
        /// <summary>
        /// Pairs the caller's TCP settings with a newly created HttpChannelConfig and defers to the
        /// two-argument constructor.
        /// </summary>
        public HttpClient(
            TcpChannelConfig tcpConfig
            )
            : this(new HttpChannelConfig(), tcpConfig)
        {
            // do nothing.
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
            // With disposing false, nothing is released here.
            if (disposing)
            {
                try
                {
                    CleanupManaged();
                }
                finally
                {
                    // Sits in finally so the proxy is still disposed if CleanupManaged throws.
                    m_pHttpClientProxy.Dispose();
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
