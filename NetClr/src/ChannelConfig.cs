/*
 * Settings passed to the native HTTP client's constructor: one for how responses are read, the
 * rest for the TCP link and its srp login.
 */
namespace NetClr
{
    public class HttpChannelConfig
    {
        public bool bDechunkResponses { get; set; } = true;
    }

    public class TcpChannelConfig
    {
        public bool isSecure { get; set; }

        /// <summary>
        /// "host:port".
        /// </summary>
        public string remoteEndpoint { get; set; }

        public string srpUsername { get; set; }

        public string srpPassword { get; set; }
    }
}
