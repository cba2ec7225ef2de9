// Stand-in for the native networking library's HTTP client: writes an HTTP/1.1 request over a
// TcpChannel, reads the response and hands it to the callback on a pool thread.
using System;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Eagle
{
    public class HttpClient : IDisposable
    {
        private readonly bool m_dechunk;
        private readonly bool m_secure;
        private readonly string m_endpoint;
        private readonly string m_username;
        private readonly string m_password;
        private readonly TcpClient m_tcp = new TcpClient();

        public HttpClient(bool dechunkResponses, bool isSecure, string remoteEndpoint, string username, string password)
        {
            m_dechunk = dechunkResponses;
            m_secure = isSecure;
            m_endpoint = remoteEndpoint;
            m_username = username;
            m_password = password;
        }

        /// <summary>
        /// Sends the request off the caller's thread; the callback gets a null error and the
        /// response, or the error and an empty response of status 0.
        /// </summary>
        public void SendRequest(HttpMessage request, Action<string, HttpMessage> callback)
        {
            ThreadPool.QueueUserWorkItem(_ =>
            {
                string error = null;
                HttpMessage response;
                try
                {
                    Stream stream = TcpChannel.Open(m_tcp, m_endpoint, m_secure, m_username, m_password);
                    Write(stream, request);
                    response = Read(new BufferedStream(stream), m_dechunk);
                }
                catch (Exception e)
                {
                    error = e.GetType().Name + ": " + e.Message;
                    response = new HttpMessage();
                }
                finally
                {
                    m_tcp.Close();
                }
                callback(error, response);
            });
        }

        public void Dispose()
        {
            m_tcp.Close();
        }

        private static void Write(Stream stream, HttpMessage request)
        {
            var head = new StringBuilder();
            head.Append(request.StartLine.Method).Append(' ').Append(request.StartLine.Uri).Append(' ')
                .Append(request.StartLine.VersionText).Append("\r\n");
            foreach (var header in request.Headers)
            {
                head.Append(header.Key).Append(": ").Append(header.Value).Append("\r\n");
            }
            if (request.ContentType != null)
            {
                head.Append("Content-Type: ").Append(request.ContentType).Append("\r\n");
                head.Append("Content-Length: ").Append(request.Body.Length).Append("\r\n");
            }
            head.Append("\r\n");
            var bytes = Encoding.ASCII.GetBytes(head.ToString());
            stream.Write(bytes, 0, bytes.Length);
            if (request.ContentType != null)
            {
                stream.Write(request.Body, 0, request.Body.Length);
            }
            stream.Flush();
        }

        private static HttpMessage Read(Stream input, bool dechunk)
        {
            var response = new HttpMessage();
            string[] status = ReadLine(input).Split(' ');
            response.StartLine.Version = status[0] == "HTTP/1.0" ? HttpVersion.Http10 : HttpVersion.Http11;
            response.StartLine.StatusCode = int.Parse(status[1]);
            string line;
            while (!string.IsNullOrEmpty(line = ReadLine(input)))
            {
                int colon = line.IndexOf(':');
                response.Headers.Add(new System.Collections.Generic.KeyValuePair<string, string>(
                    line.Substring(0, colon).Trim(), line.Substring(colon + 1).Trim()));
            }
            string length = Find(response, "Content-Length");
            var body = new MemoryStream();
            if ((Find(response, "Transfer-Encoding") ?? "").IndexOf("chunked", StringComparison.OrdinalIgnoreCase) >= 0)
            {
                ReadChunked(input, body, dechunk);
            }
            else if (length != null)
            {
                Copy(input, body, long.Parse(length));
            }
            else
            {
                input.CopyTo(body);
            }
            response.Body = body.ToArray();
            return response;
        }

        /// <summary>
        /// Reads a chunked body into the output, as its data alone when dechunking, else as sent.
        /// </summary>
        private static void ReadChunked(Stream input, MemoryStream output, bool dechunk)
        {
            long size;
            do
            {
                string sizeLine = ReadLine(input);
                size = Convert.ToInt64(sizeLine.Split(';')[0].Trim(), 16);
                if (!dechunk)
                {
                    WriteLine(output, sizeLine);
                }
                Copy(input, output, size);
                if (size > 0)
                {
                    ReadLine(input);
                    if (!dechunk)
                    {
                        WriteLine(output, "");
                    }
                }
            }
            while (size > 0);
            string trailer;
            do
            {
                trailer = ReadLine(input) ?? "";
                if (!dechunk)
                {
                    WriteLine(output, trailer);
                }
            }
            while (trailer.Length > 0);
        }

        private static string Find(HttpMessage message, string name)
        {
            foreach (var header in message.Headers)
            {
                if (string.Equals(header.Key, name, StringComparison.OrdinalIgnoreCase))
                {
                    return header.Value;
                }
            }
            return null;
        }

        private static void Copy(Stream input, Stream output, long count)
        {
            var buffer = new byte[8192];
            while (count > 0)
            {
                int read = input.Read(buffer, 0, (int)Math.Min(buffer.Length, count));
                if (read <= 0)
                {
                    throw new EndOfStreamException("The connection closed inside the body.");
                }
                output.Write(buffer, 0, read);
                count -= read;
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
            return c < 0 && line.Length == 0 ? null : line.ToString();
        }

        private static void WriteLine(Stream output, string line)
        {
            var bytes = Encoding.ASCII.GetBytes(line + "\r\n");
            output.Write(bytes, 0, bytes.Length);
        }
    }
}
