using System;
using System.IO;
using System.Net;
using System.Threading;

using TorreVio;
using Xunit;

namespace BackEnd.Tests
{
	/// <summary>
	/// The SDK tests share one control center at a time (the SDK has one invoker per process) and
	/// one site file, which GALRAREL_SITE points the stand-in NVR at. Tests that show forms join
	/// them, as Mono's GDI+ draws text on one thread at a time.
	/// </summary>
	[CollectionDefinition("Sdk", DisableParallelization = true)]
	public class SdkCollection
	{
	}

	internal sealed class SdkSession : IDisposable
	{
		public const int Port = 38990;
		public const string Uuid = "0c7d54a4-1d77-4d3f-8f6e-2b9f7c1a5e60";
		public static readonly DateTime RecordedFrom = new DateTime(DateTime.UtcNow.Ticks / TimeSpan.TicksPerSecond * TimeSpan.TicksPerSecond, DateTimeKind.Utc).AddHours(-1);

		static SdkSession()
		{
			string path = Path.Combine(Path.GetTempPath(), "backend-tests-site.ini");
			File.WriteAllLines(path, new[]
			{
				"name = Test NVR",
				"uuid = " + Uuid,
				"host = 127.0.0.1",
				"port = " + Port,
				"version = 6.14.1.2",
				"user = admin secret",
				"camera = 11 | Gate | 320x240 | ptz | " + RecordedFrom.ToString("yyyy-MM-ddTHH:mm:ss"),
				"camera = 12 | Hall | 160x120 | fixed | " + RecordedFrom.ToString("yyyy-MM-ddTHH:mm:ss"),
				"alarm = A1 | Door forced | off",
				"alarm = A2 | Fence | on",
				"licence = valid | 5 | VND-7 | gateway",
				"endpoint = 127.0.0.1:8443",
			});
			Environment.SetEnvironmentVariable("GALRAREL_SITE", path);
		}

		public readonly GalrarelSdk Sdk = new GalrarelSdk();
		public readonly IGalrarelControlCenter Center;
		public readonly INvr Nvr;

		public SdkSession(bool login = true, bool serviceMode = true)
		{
			Center = Sdk.CreateInstance(new SdkInitParams(6, 14) { ServiceMode = serviceMode });
			Center.AddNvr("127.0.0.1", Port);
			Nvr = Center.GetNvr(IPAddress.Loopback);
			if (login)
			{
				Assert.Equal(LoginResult.Successful, Nvr.Login("admin", "secret"));
			}
		}

		public IEntityCamera Camera(int index)
		{
			return (IEntityCamera)Nvr.Devices[index].Entities[0];
		}

		/// <summary>
		/// Waits for an event that sets done, and fails when it does not come.
		/// </summary>
		public static void Wait(ManualResetEventSlim done)
		{
			Assert.True(done.Wait(TimeSpan.FromSeconds(10)), "the event did not come");
		}

		public void Dispose()
		{
			Sdk.Dispose();
		}
	}
}
