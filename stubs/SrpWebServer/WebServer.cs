// Stand-in for the server's web endpoint: accepts TLS-SRP (TLS 1.2, TLS_SRP_SHA_WITH_AES_128_CBC_SHA)
// for one user, or plain HTTP, on 127.0.0.1, and answers every request with 200 and a body holding
// the request as it came: method, path, version, headers and body.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.Tls;
using Org.BouncyCastle.Tls.Crypto;
using Org.BouncyCastle.Tls.Crypto.Impl.BC;

namespace SrpWebServer
{
    public class WebServer : TlsSrpIdentityManager
    {
        private class SrpServer : SrpTlsServer
        {
            public SrpServer(TlsCrypto crypto, TlsSrpIdentityManager identities)
                : base(crypto, identities)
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

        private readonly BcTlsCrypto m_crypto = new BcTlsCrypto(new SecureRandom());
        private readonly TlsSrpLoginParameters m_login;
        private readonly bool m_plain;
        private TcpListener m_listener;

        public WebServer(string user, string password, bool plain)
        {
            m_plain = plain;
            var config = new TlsSrpConfig();
            config.SetExplicitNG(new[] { Srp6StandardGroups.rfc5054_2048.N, Srp6StandardGroups.rfc5054_2048.G });
            byte[] identity = Encoding.UTF8.GetBytes(user);
            byte[] salt = SecureRandom.GetNextBytes(m_crypto.SecureRandom, 16);
            var verifier = m_crypto.CreateSrp6VerifierGenerator(config)
                .GenerateVerifier(salt, identity, Encoding.UTF8.GetBytes(password));
            m_login = new TlsSrpLoginParameters(identity, config, verifier, salt);
        }

        /// <summary>
        /// Listens on the port (0: a free one) and returns the port taken.
        /// </summary>
        public int Start(int port)
        {
            m_listener = new TcpListener(IPAddress.Loopback, port);
            m_listener.Start();
            new Thread(() =>
            {
                while (true)
                {
                    TcpClient client = m_listener.AcceptTcpClient();
                    ThreadPool.QueueUserWorkItem(_ => Serve(client));
                }
            }) { IsBackground = true }.Start();
            return ((IPEndPoint)m_listener.LocalEndpoint).Port;
        }

        public TlsSrpLoginParameters GetLoginParameters(byte[] identity)
        {
            return Org.BouncyCastle.Utilities.Arrays.AreEqual(identity, m_login.Identity) ? m_login : null;
        }

        private void Serve(TcpClient client)
        {
            using (client)
            {
                try
                {
                    Stream stream = client.GetStream();
                    TlsServerProtocol tls = null;
                    if (!m_plain)
                    {
                        tls = new TlsServerProtocol(stream);
                        tls.Accept(new SrpServer(m_crypto, this));
                        stream = tls.Stream;
                    }
                    var input = new BufferedStream(stream);
                    var echo = new MemoryStream();
                    int length = 0;
                    string line;
                    do
                    {
                        line = ReadLine(input);
                        if (line.StartsWith("Content-Length:", StringComparison.OrdinalIgnoreCase))
                        {
                            length = int.Parse(line.Substring(15).Trim());
                        }
                        var bytes = Encoding.ASCII.GetBytes(line + "\r\n");
                        echo.Write(bytes, 0, bytes.Length);
                    }
                    while (line.Length > 0);
                    var body = new byte[length];
                    for (int read = 0, n; read < length; read += n)
                    {
                        if ((n = input.Read(body, read, length - read)) <= 0)
                        {
                            throw new EndOfStreamException();
                        }
                    }
                    echo.Write(body, 0, length);
                    var head = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Type: text/plain\r\nContent-Length: "
                        + echo.Length + "\r\nConnection: close\r\n\r\n");
                    stream.Write(head, 0, head.Length);
                    echo.WriteTo(stream);
                    stream.Flush();
                    if (tls != null)
                    {
                        tls.Close();
                    }
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine("request failed: " + e.Message);
                }
            }
        }

        private static string ReadLine(Stream input)
        {
            var line = new StringBuilder();
            int c;
            while ((c = input.ReadByte()) >= 0 && c != '\n')
            {
                if (c != '\r')
                {
                    line.Append((char)c);
                }
            }
            return line.ToString();
        }
    }
}
