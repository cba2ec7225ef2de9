/*
 * A request is built on a fresh native message. Its setters write straight into that message's
 * headers and start line, and SendRequest hands GetRef's native message to the client.
 */
namespace NetClr
{
    public class HttpRequest : HttpMessage
    {
        #region Constructors
        public HttpRequest()
            : base(new EagleClr.HttpMessageProxy(new Eagle.HttpMessage()))
        {
            // do nothing.
        }
        #endregion

        #region Interface Methods
        public string Host {
            set
            {
                m_pHttpMessage.GetRef().SetHeader("Host", value);
            }
        }

        public HttpMethod HttpMethod {
            set
            {
                // Any value other than POST becomes "GET".
                m_pHttpMessage.GetRef().StartLine.Method = value == HttpMethod.HTTP_METHOD_POST ? "POST" : "GET";
            }
        }

        public string UserAgent {
            set
            {
                m_pHttpMessage.GetRef().SetHeader("User-Agent", value);
            }
        }

        public string HttpUri {
            set
            {
                m_pHttpMessage.GetRef().StartLine.Uri = value;
            }
        }

        /// <summary>
        /// The name and value reach the native SetHeader unchanged, as they do for the Host and
        /// User-Agent setters.
        /// </summary>
        public void SetOptionalCustomHeader(string name, string value)
        {
            m_pHttpMessage.GetRef().SetHeader(name, value);
        }

        public void AttachContent(HttpMediaType mediaType, byte[] content)
        {
            // The content type is joined as type/subtype; HttpMediaType's defaults give
            // application/octet-stream.
            m_pHttpMessage.GetRef().Attach(
                mediaType.InternetMediaType + "/" + mediaType.InternetMediaSubType, content);
        }

        internal Eagle.HttpMessage GetRef()
        {
            return m_pHttpMessage.GetRef();
        }
        #endregion
    }
}
