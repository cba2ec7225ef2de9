/*
 * Exercises SrpHttpClient and NetClr.HttpClient against two in-process WebServer instances, one
 * speaking TLS-SRP and one plain HTTP, both for user alice with password secret. Each server
 * echoes the request it received as the response body, so the tests assert on the exact request
 * line, headers and body the clients put on the wire. A bare TcpListener stands in where a test
 * needs a closed port or a hand-written response. The last two tests cover ProtoBufHelper
 * serialization and how it handles a corrupt stream.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

using NetClr;
using NetCs;
using ProtoBuf;
using SrpWebServer;
using Xunit;

namespace BackEnd.Tests
{
	/// <summary>
	/// SrpHttpClient and NetClr.HttpClient against the stand-in web endpoint, and ProtoBufHelper.
	/// </summary>
	public class NetClientTests
	{
		/// <summary>
		/// Both servers start once, when the class is first used, on free loopback ports (Start(0)
		/// returns the port it took). Their accept loops run on background threads, so they need no
		/// shutdown.
		/// </summary>
		private static readonly int ms_tlsPort = new WebServer("alice", "secret", false).Start(0);
		private static readonly int ms_plainPort = new WebServer("alice", "secret", true).Start(0);

		[ProtoContract]
		public class Item
		{
			[ProtoMember(1)] public string Name;
			[ProtoMember(2)] public int Id;
		}

		/// <summary>
		/// Every client sends the same two default headers, so the echo can be searched for them.
		/// basePath becomes part of BaseAddress, which relative request URIs are resolved against.
		/// </summary>
		private static SrpHttpClient Client(string scheme, int port, string user = "alice", string password = "secret", string basePath = "/")
		{
			var client = new SrpHttpClient(user, password) { BaseAddress = new Uri(scheme + "://127.0.0.1:" + port + basePath) };
			client.DefaultRequestHeaders.Add("user-agent", "Tests/1.0");
			client.DefaultRequestHeaders.Add("x-midalin-session-token", "token-42");
			return client;
		}

		/// <summary>
		/// Awaits the response and decodes its body as UTF-8. A task that was already awaited can
		/// be passed in again, as the tests do after checking the status.
		/// </summary>
		private static async Task<string> Text(Task<HttpResponseMessage> call)
		{
			return Encoding.UTF8.GetString(await (await call).Content.ReadAsByteArrayAsync());
		}

		/// <summary>
		/// Turns NetClr.HttpClient's callback into a task. The callback's error argument is
		/// ignored, and the response buffer is decoded as ASCII.
		/// </summary>
		private static async Task<string> Send(HttpChannelConfig httpConfig, int port, HttpRequest request)
		{
			var done = new TaskCompletionSource<HttpResponse>();
			var tcpConfig = new TcpChannelConfig { remoteEndpoint = "127.0.0.1:" + port };
			new NetClr.HttpClient(httpConfig, tcpConfig).SendRequest(request, (err, response) => done.SetResult(response));
			return Encoding.ASCII.GetString((await done.Task).GetBuffer());
		}

		/// <summary>
		/// With base "/api/v1/" (ending in a slash), "status?full=1" resolves to
		/// "/api/v1/status?full=1", while "/status" against "/" stays "/status". The agent header
		/// is expected as User-Agent although it was added as user-agent, while the session token
		/// header keeps the case it was added with.
		/// </summary>
		[Theory]
		[InlineData("/", "/status", "GET /status HTTP/1.1\r\n")]
		[InlineData("/api/v1/", "status?full=1", "GET /api/v1/status?full=1 HTTP/1.1\r\n")]
		public async Task GetOverTlsSrpCarriesAgentAndSessionToken(string basePath, string requestUri, string requestLine)
		{
			var call = Client("https", ms_tlsPort, basePath: basePath).GetAsync(requestUri);

			Assert.Equal(HttpStatusCode.OK, (await call).StatusCode);
			string seen = await Text(call);
			Assert.StartsWith(requestLine, seen);
			Assert.Contains("\r\nUser-Agent: Tests/1.0\r\n", seen);
			Assert.Contains("\r\nx-midalin-session-token: token-42\r\n", seen);
		}

		/// <summary>
		/// The Content-Type added to the default headers is expected only when there is a body.
		/// With {"id":7} the echo must end with the token header, application/json, Content-Length
		/// 8 and the eight-character body. With an empty body the head ends right after the token
		/// header.
		/// </summary>
		[Theory]
		[InlineData("{\"id\":7}", "token-42\r\nContent-Type: application/json\r\nContent-Length: 8\r\n\r\n{\"id\":7}")]
		[InlineData("", "token-42\r\n\r\n")]
		public async Task PostSendsBodyWithItsTypeAndEmptyBodyWithoutContent(string body, string tail)
		{
			var client = Client("http", ms_plainPort);
			client.DefaultRequestHeaders.Add("Content-Type", "application/json");

			string seen = await Text(client.PostAsync("/items", new StringContent(body)));

			Assert.StartsWith("POST /items HTTP/1.1\r\n", seen);
			Assert.EndsWith(tail, seen);
		}

		/// <summary>
		/// No method is set on the request, and GET is expected. The HTTP/1.0 version must appear
		/// on the request line.
		/// </summary>
		[Fact]
		public async Task HttpVersionSetIsOnTheRequestLine()
		{
			var request = new HttpRequest { HttpUri = "/old", HttpVersion = NetClr.HttpVersion.HTTP_VERSION_1_0 };

			Assert.StartsWith("GET /old HTTP/1.0\r\n", await Send(new HttpChannelConfig(), ms_plainPort, request));
		}

		/// <summary>
		/// A wrong password and an unknown user must both fail the SRP handshake. The third case
		/// finds a port that nothing listens on by opening a listener and closing it at once. In
		/// every case the call must finish with status 0 and an empty body instead of throwing.
		/// </summary>
		[Theory]
		[InlineData("alice", "wrong", false)]
		[InlineData("mallory", "secret", false)]
		[InlineData("alice", "secret", true)]
		public async Task FailedHandshakeOrConnectionEndsWithStatusZero(string user, string password, bool closedPort)
		{
			int port = ms_tlsPort;
			if (closedPort)
			{
				var probe = new TcpListener(IPAddress.Loopback, 0);
				probe.Start();
				port = ((IPEndPoint)probe.LocalEndpoint).Port;
				probe.Stop();
			}

			var call = Client("https", port, user, password).GetAsync("/status");

			// The 30-second delay bounds the wait, so a hang fails this assertion instead of
			// blocking the run.
			Assert.Same(call, await Task.WhenAny(call, Task.Delay(TimeSpan.FromSeconds(30))));
			Assert.Equal(0, (int)(await call).StatusCode);
			Assert.Empty(await Text(call));
		}

		/// <summary>
		/// Without a BaseAddress, both GET and POST must throw SrpWebException carrying 500.
		/// </summary>
		[Fact]
		public async Task NoBaseAddressThrowsWithStatus500()
		{
			var client = new SrpHttpClient("alice", "secret");

			Assert.Equal(HttpStatusCode.InternalServerError,
				(await Assert.ThrowsAsync<SrpWebException>(() => client.GetAsync("/status"))).StatusCode);
			Assert.Equal(HttpStatusCode.InternalServerError,
				(await Assert.ThrowsAsync<SrpWebException>(() => client.PostAsync("/items", new StringContent("x")))).StatusCode);
		}

		/// <summary>
		/// The hand-written server replies with the status line followed by rest. With dechunking
		/// on, chunks of 5 and 6 bytes (the second carrying the extension ;x=1) join into "hello
		/// world". With it off, the chunked body and its X-Sum trailer come back untouched. With
		/// neither a length nor chunking, the body runs until the server closes the connection.
		/// </summary>
		[Theory]
		[InlineData("Transfer-Encoding: chunked\r\n\r\n5\r\nhello\r\n6;x=1\r\n world\r\n0\r\n\r\n", true, "hello world")]
		[InlineData("Transfer-Encoding: chunked\r\n\r\n5\r\nhello\r\n0\r\nX-Sum: 1\r\n\r\n", false, "5\r\nhello\r\n0\r\nX-Sum: 1\r\n\r\n")]
		[InlineData("\r\nuntil the end", true, "until the end")]
		public async Task ResponseBodyIsReadByItsFraming(string rest, bool dechunk, string body)
		{
			var listener = new TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			var served = Task.Run(() =>
			{
				using (var peer = listener.AcceptTcpClient())
				{
					// Reads the request head up to its blank line before replying; the request
					// itself is not checked.
					var reader = new StreamReader(peer.GetStream());
					while (reader.ReadLine().Length > 0)
					{
					}
					var bytes = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\n" + rest);
					peer.GetStream().Write(bytes, 0, bytes.Length);
				}
			});

			int port = ((IPEndPoint)listener.LocalEndpoint).Port;
			// Disposing the peer closes the connection, which is what ends the body in the
			// unframed case.
			Assert.Equal(body, await Send(new HttpChannelConfig { bDechunkResponses = dechunk }, port, new HttpRequest()));
			await served;
			listener.Stop();
		}

		[Fact]
		public void ProtoBufRoundTripsAnObject()
		{
			var stream = new MemoryStream();
			ProtoBufHelper.Serialize(stream, new Item { Name = "Gate", Id = 3 });
			// The stream must be rewound, or Deserialize would start reading at its end.
			stream.Position = 0;

			var back = ProtoBufHelper.Deserialize<Item>(stream);

			Assert.Equal("Gate", back.Name);
			Assert.Equal(3, back.Id);
		}

		[Fact]
		public void ProtoBufCorruptStreamGivesDefaultAndLogsTheError()
		{
			// The Trace listener captures the error that ProtoBufHelper logs. It is removed in
			// finally so it does not outlive the test, and Flush makes sure everything written has
			// reached the StringWriter before the log is searched.
			var log = new StringWriter();
			var listener = new TextWriterTraceListener(log);
			Trace.Listeners.Add(listener);
			try
			{
				Assert.Null(ProtoBufHelper.Deserialize<Item>(new MemoryStream(new byte[] { 0x0A, 0x05, 0x47 })));
			}
			finally
			{
				Trace.Listeners.Remove(listener);
			}

			listener.Flush();
			Assert.Contains("GuiClrCs.ProtoBufHelper: Failed to Deserialize", log.ToString());
		}
	}
}
