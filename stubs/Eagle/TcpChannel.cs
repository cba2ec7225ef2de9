// Stand-in for the native networking library's TCP channel: a connection to "host:port", secured
// by a TLS-SRP client (TLS 1.2, TLS_SRP_SHA_WITH_AES_128_CBC_SHA) when asked to.
using System.IO;
using System.Net.Sockets;
using System.Text;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.Tls;
using Org.BouncyCastle.Tls.Crypto;
using Org.BouncyCastle.Tls.Crypto.Impl.BC;

namespace Eagle
{
    public static class TcpChannel
    {
        private class SrpClient : SrpTlsClient
        {
            public SrpClient(TlsCrypto crypto, string username, string password)
                : base(crypto, Encoding.UTF8.GetBytes(username), Encoding.UTF8.GetBytes(password))
            {
            }

            protected override ProtocolVersion[] GetSupportedVersions()
            {
                return ProtocolVersion.TLSv12.Only();
            }

            protected override int[] GetSupportedCipherSuites()
            {
                return new[] { CipherSuite.TLS_SRP_SHA_WITH_AES_128_CBC_SHA };
            }
        }

        /// <summary>
        /// Connects the client to the endpoint and returns the stream to talk through.
        /// </summary>
        public static Stream Open(TcpClient tcp, string remoteEndpoint, bool isSecure, string username, string password)
        {
            int colon = remoteEndpoint.LastIndexOf(':');
            tcp.Connect(remoteEndpoint.Substring(0, colon), int.Parse(remoteEndpoint.Substring(colon + 1)));
            Stream stream = tcp.GetStream();
            if (!isSecure)
            {
                return stream;
            }
            var protocol = new TlsClientProtocol(stream);
            protocol.Connect(new SrpClient(new BcTlsCrypto(new SecureRandom()), username, password));
            return protocol.Stream;
        }
    }
}
