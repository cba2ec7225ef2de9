/*
 * Gives callers an HttpClient-style API (base address, default headers, GetAsync and PostAsync
 * returning Task<HttpResponseMessage>) on top of NetClr's callback-based HttpClient, which
 * authenticates with the SRP username and password passed to the constructor. GetAsync and
 * PostAsync turn the request into a NetClr HttpRequest, with the host and path taken from
 * BaseAddress, and copy over only a few default headers. HttpCall then builds the TCP and HTTP
 * channel configs and sends the request through a new client. HttpRequestTask turns the response
 * callback into a completed task. BaseAddress must be set before any request is made.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using System.Threading;
using System.Linq;

using NetClr;

namespace NetCs
{
	/// <summary>
	/// HttpHeaders itself cannot be instantiated, so this concrete subclass supplies a plain header
	/// collection.
	/// </summary>
	public class MidalinHttpHeaders : HttpHeaders
	{
		public MidalinHttpHeaders()
		{ }
	};

	public class SrpHttpClient
	{
		public Uri  BaseAddress { get; set; }

		private MidalinHttpHeaders m_headers;
		/// <summary>
		/// Only user-agent and x-midalin-session-token, plus Content-Type for POST, are read from
		/// this collection; any other header added here is never sent.
		/// </summary>
		public HttpHeaders DefaultRequestHeaders
		{
			get
			{
				return m_headers;
			}
		}

		public  TimeSpan   Timeout { get; set; }

		private string m_srpUsername;
		private string m_srpPassword;

		public SrpHttpClient(string username, string password)
		{
			m_headers = new MidalinHttpHeaders();

			m_srpUsername = username;
			m_srpPassword = password;
		}

		public Task<HttpResponseMessage> GetAsync(string requestUri)
		{
			// A missing BaseAddress is reported as an SrpWebException with status 500 before any
			// request is built.
			if (BaseAddress == null)
			{
				throw new SrpWebException("Unable to acquire connection parameters. Not logged in?")
					{
						StatusCode = HttpStatusCode.InternalServerError,
					};
			}

			// requestUri is resolved relative to BaseAddress, and only its path and query are
			// sent; for example, a base path "/api/" with "items?id=1" gives "/api/items?id=1".
			var url = new Uri(BaseAddress, requestUri);
			HttpRequest httpRequest = new HttpRequest();
			httpRequest.Host = BaseAddress.Host;
			httpRequest.HttpMethod = NetClr.HttpMethod.HTTP_METHOD_GET;

			if (DefaultRequestHeaders.Contains("user-agent"))
			{
				// If the header holds several values, only the first is used.
				httpRequest.UserAgent = DefaultRequestHeaders.GetValues("user-agent").First();
			}
			if (DefaultRequestHeaders.Contains("x-midalin-session-token"))
			{
				httpRequest.SetOptionalCustomHeader("x-midalin-session-token",DefaultRequestHeaders.GetValues("x-midalin-session-token").First());
			}
			httpRequest.HttpUri = url.PathAndQuery;
			return HttpCall(httpRequest);
		}

		private class HttpRequestTask
		{
			private NetClr.HttpClient _client;


			TaskCompletionSource<HttpResponseMessage> _taskSource;

			public HttpRequestTask()
			{
				_taskSource = new TaskCompletionSource<HttpResponseMessage>();
			}

			public void SetResult(Error err, HttpResponse response)
			{
				// The native status code is cast straight to HttpStatusCode, and the response
				// buffer becomes the message body.
				var responseMessage = new HttpResponseMessage((HttpStatusCode) response.GetStatusCode())
					{
						Content = new ByteArrayContent(response.GetBuffer()),
					};

				// TrySetResult ignores a second callback instead of throwing. The client made for
				// this one request is released once its response is in.
				_taskSource.TrySetResult(responseMessage);
				_client.Dispose();
			}
			
			public Task<HttpResponseMessage> Task { get { return _taskSource.Task; } }

			public void MakeRequest(NetClr.HttpClient client, HttpRequest request)
			{
				// The client is stored so that SetResult can dispose it when the callback arrives.
				_client = client;
				_client.SendRequest(request, new NetClr.ResponseFn(SetResult));
			}
		}

		public Task<HttpResponseMessage> PostAsync(string requestUri, HttpContent content)
		{
			if (BaseAddress == null)
			{
				throw new SrpWebException("Unable to acquire connection parameters. Not logged in?")
					{
						StatusCode = HttpStatusCode.InternalServerError,
					};
			}

			var url = new Uri(BaseAddress, requestUri);
			HttpRequest httpRequest = new HttpRequest();
			httpRequest.Host = BaseAddress.Host;
			httpRequest.HttpMethod = NetClr.HttpMethod.HTTP_METHOD_POST;

			if (DefaultRequestHeaders.Contains("user-agent"))
			{
				httpRequest.UserAgent = DefaultRequestHeaders.GetValues("user-agent").First();
			}
			if (DefaultRequestHeaders.Contains("x-midalin-session-token"))
			{
				httpRequest.SetOptionalCustomHeader("x-midalin-session-token",DefaultRequestHeaders.GetValues("x-midalin-session-token").First());
			}
			HttpMediaType mediaType = new HttpMediaType();

			if (DefaultRequestHeaders.Contains("Content-Type"))
			{
				// Only the first value that contains '/' is used; for example,
				// "application/x-protobuf" gives type "application" and subtype "x-protobuf".
				// Without such a value, mediaType keeps its defaults.
				string fullType = DefaultRequestHeaders.GetValues("Content-Type").FirstOrDefault(s => s.Contains('/'));
				if (!string.IsNullOrEmpty(fullType))
				{
					mediaType.InternetMediaType = fullType.Split('/')[0];
					mediaType.InternetMediaSubType = fullType.Split('/')[1];
				}
			}
			// Result blocks the caller until the content has been read. An empty payload means no
			// content is attached.
			var payload = content.ReadAsByteArrayAsync().Result;
			if( payload.Length > 0 )
				httpRequest.AttachContent(mediaType, payload);
			httpRequest.HttpUri = url.PathAndQuery;
			return HttpCall(httpRequest);
		}

		private async Task<byte[]> GetPayloadBytes_(HttpContent content)
		{
			return await content.ReadAsByteArrayAsync();
		}
		
		private Task<HttpResponseMessage> HttpCall(HttpRequest request, bool bPartialResponse = false)
		{
			var tcpChannelConfig = new TcpChannelConfig();
			// The channel is secure only for https, and the endpoint is "host:port", where Uri
			// fills in the scheme's default port when none is given.
			tcpChannelConfig.isSecure = BaseAddress.Scheme == Uri.UriSchemeHttps;
			tcpChannelConfig.remoteEndpoint = BaseAddress.Host + ":" + BaseAddress.Port;
			tcpChannelConfig.srpUsername = m_srpUsername;
			tcpChannelConfig.srpPassword = m_srpPassword;

			var httpChannelConfig = new HttpChannelConfig();
			// Both callers use the default, so responses are always dechunked here.
			httpChannelConfig.bDechunkResponses = !bPartialResponse;

			// Each call builds a new client and channel on a pool thread; the returned task
			// completes when the response callback fires, which disposes them.
			return Task.Run(() =>
			{
				var httpRequestTask = new HttpRequestTask();
				httpRequestTask.MakeRequest(new NetClr.HttpClient(httpChannelConfig, tcpChannelConfig), request);
				return httpRequestTask.Task;
			});
		}
	}
}
