/*
 * Sends one GET and one POST through SrpHttpClient to the server named first on the command line,
 * passing the user and password to its constructor. It prints each status code and the body
 * decoded as UTF-8.
 */
using System;
using System.Net.Http;
using System.Text;

using NetCs;

namespace HttpExample
{
	/// <summary>
	/// A GET and a POST through SrpHttpClient.
	/// Usage: HttpExample.exe https://127.0.0.1:8443/ user password
	/// </summary>
	public static class Program
	{
		public static void Main(string[] args)
		{
			// args[0] must be an absolute URI, since the relative paths below resolve against it.
			var client = new SrpHttpClient(args[1], args[2]) { BaseAddress = new Uri(args[0]) };
			client.DefaultRequestHeaders.Add("user-agent", "HttpExample/1.0");
			client.DefaultRequestHeaders.Add("x-midalin-session-token", "example-session");

			// .Result blocks Main until the response arrives.
			Print("GET /status", client.GetAsync("/status").Result);

			client.DefaultRequestHeaders.Add("Content-Type", "application/json");
			Print("POST /echo", client.PostAsync("/echo", new StringContent("{\"hello\":\"world\"}")).Result);
		}

		private static void Print(string what, HttpResponseMessage response)
		{
			Console.WriteLine("{0}: status {1}", what, (int)response.StatusCode);
			Console.WriteLine(Encoding.UTF8.GetString(response.Content.ReadAsByteArrayAsync().Result));
		}
	}
}
