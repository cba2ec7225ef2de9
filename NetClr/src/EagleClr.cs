/*
 * Thin holders for native Eagle objects. The client holder disposes its client, while the message
 * holder only drops its reference. NetClr classes reach the native object through GetRef.
 */
using System;

namespace EagleClr
{
    /// <summary>
    /// Owns the native HTTP client proxy.
    /// </summary>
    internal class HttpClientProxy : IDisposable
    {
        #region Data Members
        private readonly Eagle.HttpClient m_pHttpClient;
        #endregion

        #region Constructors
        public HttpClientProxy(
            Eagle.HttpClient pHttpClient
            )
        {
            // The proxy takes over the client as given and disposes it in Dispose.
            m_pHttpClient = pHttpClient;
        }
        #endregion

        #region Interface Methods
        public Eagle.HttpClient GetRef()
        {
            return m_pHttpClient;
        }

        public void Dispose()
        {
            // Passes disposal on to the native client.
            m_pHttpClient.Dispose();
        }
        #endregion
    }

    /// <summary>
    /// Owns a native HTTP message; Dispose lets go of it.
    /// </summary>
    public class HttpMessageProxy : IDisposable
    {
        #region Data Members
        private Eagle.HttpMessage m_pHttpMessage;
        #endregion

        #region Constructors
        internal HttpMessageProxy(
            Eagle.HttpMessage pHttpMessage
            )
        {
            m_pHttpMessage = pHttpMessage;
        }
        #endregion

        #region Interface Methods
        internal Eagle.HttpMessage GetRef()
        {
            return m_pHttpMessage;
        }

        public void Dispose()
        {
            // Only drops the reference, so GetRef returns null afterwards; the native message
            // itself is not disposed here.
            m_pHttpMessage = null;
        }
        #endregion
    }
}
