namespace NetClr
{
    public partial class HttpClient
    {
        #region Constructors
        public HttpClient(
            HttpChannelConfig httpConfig,
            TcpChannelConfig tcpConfig
            )
        {
            m_pHttpClientProxy = new EagleClr.HttpClientProxy(new Eagle.HttpClient(httpConfig.bDechunkResponses,
                tcpConfig.isSecure, tcpConfig.remoteEndpoint, tcpConfig.srpUsername, tcpConfig.srpPassword));
        }
        #endregion

        #region Interface Methods
        /// <summary>
        /// Sends the request; responseFn is called on another thread, with a null error and the
        /// response, or with the error and an empty response of status 0.
        /// </summary>
        public void SendRequest(
            HttpRequest request,
            ResponseFn responseFn
            )
        {
            m_pHttpClientProxy.GetRef().SendRequest(request.GetRef(), (error, response) =>
                responseFn(error == null ? null : new Error(error), new HttpResponse(new EagleClr.HttpMessageProxy(response))));
        }
        #endregion
    }
}
