/*
 * Public types of the HTTP wrapper: the choices of method and version, the media type of attached
 * content, the response callback and the error it carries.
 */
namespace NetClr
{
    public enum HttpMethod
    {
        HTTP_METHOD_GET,
        HTTP_METHOD_POST,
    }

    public enum HttpVersion
    {
        HTTP_VERSION_1_0,
        HTTP_VERSION_1_1,
    }

    public class HttpMediaType
    {
        /// <summary>
        /// If the caller sets neither part, the defaults give application/octet-stream.
        /// </summary>
        public string InternetMediaType { get; set; } = "application";

        public string InternetMediaSubType { get; set; } = "octet-stream";
    }

    public delegate void ResponseFn(Error err, HttpResponse response);

    /// <summary>
    /// The reason a request got no response.
    /// </summary>
    public class Error
    {
        #region Data Members
        private readonly string m_message;
        #endregion

        #region Constructors
        internal Error(
            string message
            )
        {
            m_message = message;
        }
        #endregion

        public override string ToString()
        {
            // Returns the message exactly as the native client passed it.
            return m_message;
        }
    }
}
