/*
 * Reads a response from the native message it wraps; the constructor is internal, so responses
 * come only from HttpClient.SendRequest.
 */
namespace NetClr
{
    public class HttpResponse : HttpMessage
    {
        #region Constructors
        internal HttpResponse(
            EagleClr.HttpMessageProxy pHttpMessage
            )
            : base(pHttpMessage)
        {
            // do nothing.
        }
        #endregion

        #region Interface Methods
        public int GetStatusCode()
        {
            // Is 0 for a failed request, whose response is empty.
            return m_pHttpMessage.GetRef().StartLine.StatusCode;
        }

        public byte[] GetBuffer()
        {
            return m_pHttpMessage.GetRef().Body;
        }
        #endregion
    }
}
