// Stand-in for the native networking library's HTTP message: start line, headers and body of a
// request or a response.
using System.Collections.Generic;

namespace Eagle
{
    public enum HttpVersion
    {
        Http10,
        Http11,
    }

    /// <summary>
    /// The part of a message that holds its version: the request line or the status line.
    /// </summary>
    public class HttpStartLine
    {
        public string Method = "GET";
        public string Uri = "/";
        public HttpVersion Version = HttpVersion.Http11;
        public int StatusCode;

        public string VersionText
        {
            get { return Version == HttpVersion.Http10 ? "HTTP/1.0" : "HTTP/1.1"; }
        }
    }

    public class HttpMessage
    {
        public readonly HttpStartLine StartLine = new HttpStartLine();
        public readonly List<KeyValuePair<string, string>> Headers = new List<KeyValuePair<string, string>>();
        /// <summary>
        /// Set, as "type/subtype", only when content is attached.
        /// </summary>
        public string ContentType;
        public byte[] Body = new byte[0];

        public void SetHeader(string name, string value)
        {
            Headers.RemoveAll(h => string.Equals(h.Key, name, System.StringComparison.OrdinalIgnoreCase));
            Headers.Add(new KeyValuePair<string, string>(name, value));
        }

        public void Attach(string contentType, byte[] body)
        {
            ContentType = contentType;
            Body = body;
        }
    }
}
