/*
 * Exercises GalrarelSdk end to end: each test builds an SdkSession, or a bare GalrarelSdk, against
 * the NVR described by the shared site file, attaches event handlers, then blocks on a
 * ManualResetEventSlim or CountdownEvent for at most ten seconds so a missing event fails instead
 * of hanging. Handlers run on the SDK's own thread in service mode, so results are gathered in
 * concurrent collections. Reflection reaches the private invoke counter of Invoker and the private
 * ConvertMonth_ overloads of Helper. Disposing the session disposes the SDK, which the "Sdk"
 * collection needs before the next test creates its own.
 */
using System;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Windows.Forms;

using TorreVio;
using Xunit;

namespace BackEnd.Tests
{
	/// <summary>
	/// Connecting, logging in, devices, alarms, licence, endpoints and event delivery through
	/// GalrarelSdk against the stand-in NVR, and the conversions and invoker rules they rest on.
	/// </summary>
	[Collection("Sdk")]
	public class SdkTests
	{
		[Fact]
		public void ConnectingRaisesTheNvrsChangesOnTheSdkThread()
		{
			// Handlers are attached only after SdkSession has added the NVR, so the test relies on
			// these events arriving later on another thread rather than inside AddNvr.
			using (var session = new SdkSession(login: false))
			{
				INvr nvr = session.Nvr;
				// A concurrent bag because the handlers add from the SDK thread while the test
				// thread reads.
				var seen = new System.Collections.Concurrent.ConcurrentBag<string>();
				var ready = new ManualResetEventSlim();
				int testThread = Thread.CurrentThread.ManagedThreadId;
				// Appends whether the handler runs on a thread other than the test's, so "Test
				// NVRTrue" below proves the event came from the SDK thread.
				nvr.NameChanged += name => seen.Add("name " + name + (Thread.CurrentThread.ManagedThreadId != testThread));
				nvr.AddressChanged += address => seen.Add("address " + address);
				nvr.OnlineChanged += online => seen.Add("online " + online);
				nvr.NvrReady += r => ready.Set();

				SdkSession.Wait(ready);

				Assert.Contains("name Test NVRTrue", seen);
				Assert.Contains("address 127.0.0.1", seen);
				Assert.Contains("online True", seen);
				// Elements are compared with Equals on boxed values, so the port must be a ushort;
				// an int 38990 would not match.
				Assert.Equal(new object[] { "Test NVR", "127.0.0.1", IPAddress.Loopback, (ushort)SdkSession.Port, new Version(6, 14, 1, 2), true, true, true },
					new object[] { nvr.Name, nvr.Hostname, nvr.Address, nvr.Port, nvr.NvrSoftwareVersion, nvr.Online, nvr.Ready, nvr.Valid });
			}
		}

		[Fact]
		public void AnAddressTheSiteDoesNotListFindsNoNvr()
		{
			using (var sdk = new GalrarelSdk())
			{
				IGalrarelControlCenter center = sdk.CreateInstance(new SdkInitParams(6, 14) { ServiceMode = true });

				// Port + 1 is absent from the site file, which lists only Port, so adding fails
				// and no NVR is found at the loopback address.
				Assert.True(ErrorHelper.IsError(center.AddNvr("127.0.0.1", SdkSession.Port + 1)));
				Assert.Null(center.GetNvr(IPAddress.Loopback));
			}
		}

		[Fact]
		public void LoginChecksUserAndPasswordAndLogoutEndsIt()
		{
			using (var session = new SdkSession(login: false))
			{
				INvr nvr = session.Nvr;
				var changed = new ManualResetEventSlim();
				nvr.AuthenticatedChanged += authenticated => changed.Set();

				// Failed logins leave the NVR unauthenticated and without devices.
				Assert.Equal(LoginResult.ErrBadPassword, nvr.Login("admin", "wrong"));
				Assert.Equal(LoginResult.ErrNoUser, nvr.Login("nobody", "secret"));
				Assert.False(nvr.Authenticated);
				Assert.False(nvr.HasDevices);
#pragma warning disable CS0618 // Type or member is obsolete
				// The obsolete three-argument overload still logs in.
				Assert.Equal(LoginResult.Successful, nvr.Login("admin", "secret", 0));
#pragma warning restore CS0618 // Type or member is obsolete
				// Authenticated is only read after AuthenticatedChanged has fired.
				SdkSession.Wait(changed);
				Assert.True(nvr.Authenticated);

				Assert.Equal(MidalinError.Success, nvr.Logout());
				Assert.False(nvr.Authenticated);
				// A second Logout with no session returns an error code.
				Assert.True(ErrorHelper.IsError(nvr.Logout()));
			}
		}

#pragma warning disable CS0618 // Type or member is obsolete
		[Fact]
		public void TwoStepLoginTakesTheHashOfNonceAndPasswordOnce()
		{
			using (var session = new SdkSession(login: false))
			{
				INvr nvr = session.Nvr;
				// Each start hands out its own nonce; the first is spent on a wrong password.
				ILoginExInfo wrong = nvr.LoginExStart("admin");
				ILoginExInfo right = nvr.LoginExStart("admin");

				Assert.Equal(LoginResult.Successful, right.Result);
				Assert.NotEqual(wrong.Nonce, right.Nonce);
				Assert.Equal(LoginResult.ErrBadPassword, nvr.LoginExEnd(wrong, Hash(wrong.Nonce + "other")));
				Assert.False(nvr.Authenticated);
				Assert.Equal(LoginResult.Successful, nvr.LoginExEnd(right, Hash(right.Nonce + "secret"), AuthenticationType.Sha256));
				Assert.True(nvr.Authenticated);
				// A nonce that has already logged in cannot be used again; the test expects
				// ErrNoUser, not a password error.
				Assert.Equal(LoginResult.ErrNoUser, nvr.LoginExEnd(right, Hash(right.Nonce + "secret")));
				Assert.Equal(LoginResult.ErrNoUser, nvr.LoginExStart("nobody").Result);
			}
		}
#pragma warning restore CS0618 // Type or member is obsolete

		/// <summary>
		/// Lowercase hex of SHA-256 over the UTF-8 bytes, always 64 characters.
		/// </summary>
		private static string Hash(string text)
		{
			using (var sha = SHA256.Create())
			{
				return string.Concat(sha.ComputeHash(Encoding.UTF8.GetBytes(text)).Select(b => b.ToString("x2")));
			}
		}

		[Fact]
		public void DevicesListTheSitesCamerasWithTheirPtz()
		{
			using (var session = new SdkSession())
			{
				INvr nvr = session.Nvr;

				Assert.True(nvr.Valid && nvr.HasDevices);
				// The PTZ column is True for Gate, listed as ptz in the site file, and False for
				// Hall, listed as fixed.
				Assert.Equal(new[] { "11 Gate 320x240 True", "12 Hall 160x120 False" }, nvr.Devices.Select(d => d.Entities.First()).Cast<IEntityCamera>()
					.Select(c => c.DeviceId + " " + c.Name + " " + c.DefaultImageSize.Width + "x" + c.DefaultImageSize.Height + " " + (c.GetControllingPtz() != null)));
				IEntityCamera gate = session.Camera(0);
				Assert.Equal(SdkSession.Uuid, gate.ReportingNvrUuid);
				Assert.Equal(SdkSession.Uuid, gate.ReportingDataStoreUuid);
				// The controlling PTZ is the second entity of the first device.
				Assert.Same(gate.GetControllingPtz(), nvr.Devices[0].Entities[1]);
			}
		}

		[Fact]
		public void EnablingAnAlarmChangesItOnTheServerAndRaisesInfoChanged()
		{
			using (var session = new SdkSession(login: false))
			{
				INvr nvr = session.Nvr;
				var added = new System.Collections.Concurrent.ConcurrentQueue<string>();
				// One count per alarm line in the site file; alarms are added only once login
				// succeeds.
				var both = new CountdownEvent(2);
				nvr.AlarmAdd += id => { added.Enqueue(id); both.Signal(); };
				Assert.False(nvr.HasAlarms);
				nvr.Login("admin", "secret");
				Assert.True(both.Wait(TimeSpan.FromSeconds(10)));
				// Sorted so the check does not depend on arrival order.
				Assert.Equal(new[] { "A1", "A2" }, added.OrderBy(id => id));

				IAlarm door = nvr.GetAlarmByName("Door forced");
				Assert.Same(door, nvr.GetAlarmById("A1"));
				Assert.Null(nvr.GetAlarmById("A9"));
				Assert.Equal(2, nvr.Alarms.Count);
				var changed = new ManualResetEventSlim();
				door.InfoChanged += () => changed.Set();
				bool before = door.Enable;

				// Only InfoChanged shows that the change took effect, so the new value is read
				// after waiting for it.
				door.Enable = !before;

				SdkSession.Wait(changed);
				Assert.Equal(!before, door.Enable);
				// Puts the flag back to its starting value.
				door.Enable = before;
			}
		}

		[Fact]
		public void LicenceEndpointsAndConnectionTypeAreTheServers()
		{
			using (var session = new SdkSession())
			{
				INvr nvr = session.Nvr;
				// Set before the checks so the later read shows the value was kept.
				nvr.NvrNetworkConnectionType = NetworkConnectionType.WAN;

				// Class is boxed as uint, so 5u is needed for Equals to match.
				Assert.Equal(new object[] { true, 5u, "VND-7", true }, new object[] { nvr.License.Valid, nvr.License.Class, nvr.License.VendorId, nvr.License.Gateway });
				Assert.Equal(new EndPoint[] { new IPEndPoint(IPAddress.Loopback, 8443) }, nvr.HttpEndpoints);
				Assert.Equal(NetworkConnectionType.WAN, nvr.NvrNetworkConnectionType);
				nvr.Logout();
				// Logging out leaves the licence invalid.
				Assert.False(nvr.License.Valid);
			}
		}

		[Fact]
		public void WithoutServiceModeEventsWaitForTheCallersPump()
		{
			// Without service mode, events are held for the caller's message loop instead of
			// arriving on an SDK thread.
			using (var session = new SdkSession(login: false, serviceMode: false))
			{
				int thread = 0;
				session.Nvr.NvrReady += ready => thread = Thread.CurrentThread.ManagedThreadId;
				DateTime until = DateTime.Now.AddSeconds(10);
				// Pumps messages every 10 ms until the handler stores a thread id or ten seconds
				// pass.
				while (thread == 0 && DateTime.Now < until)
				{
					Application.DoEvents();
					Thread.Sleep(10);
				}

				// The handler ran on the pumping test thread.
				Assert.Equal(Thread.CurrentThread.ManagedThreadId, thread);
			}
		}

		[Fact]
		public void InvokerWithoutControlDropsTheCallAndRollsTheCountBack()
		{
			// Reads the private static counter and its private field of outstanding invokes, so
			// the count can be compared before and after.
			object counter = typeof(Invoker).GetField("s_invokeCounter", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
			FieldInfo outstanding = counter.GetType().GetField("m_outstandingInvokes", BindingFlags.NonPublic | BindingFlags.Instance);
			ulong before = (ulong)outstanding.GetValue(counter);
			bool called = false;

			// Both overloads are called with nothing set up to receive them; the test expects
			// neither delegate to run and the count to end where it began.
			Invoker.BeginInvoke(new MethodInvoker(() => called = true));
			Invoker.BeginInvoke(new BoolHandler(value => called = value), true);

			Assert.False(called);
			Assert.Equal(before, (ulong)outstanding.GetValue(counter));
			Assert.False(Invoker.InvokeRequired);
		}

		[Fact]
		public void HelperFlagConversionsGoBothWays()
		{
			Overlay overlay = Overlay.DeviceName | Overlay.RecordingSymbol | Overlay.Analytics;
			BackupStateFlags backup = BackupStateFlags.BackupStateFlag_isProcessing | BackupStateFlags.BackupStateFlag_isCancelled;

			// Each flag set is checked in both directions, native value to managed and back.
			Assert.Equal(73u, Helper.ConvertOverlay(overlay));
			Assert.Equal(overlay, Helper.ConvertOverlay(73u));
			Assert.Equal(34u, Helper.ConvertBackupStateFlags(backup));
			Assert.Equal(backup, Helper.ConvertBackupStateFlags(34u));
			// A raw value with two bits set converts to a single managed flag.
			Assert.Equal(BackupStateFlags.BackupStateFlag_isExtending, Helper.ConvertBackupStateFlags(1u | 16u));
			Assert.Equal(PtzCapapabilities.HasIrisControl | PtzCapapabilities.HasFocusControl | PtzCapapabilities.HasPatterns | PtzCapapabilities.HasAbsoluteZoom,
				Helper.ConvertPtzCapabilities(1u | 2u | 128u | 131072u | 262144u));
			Assert.Equal(3u, Helper.Convert(PtzMovement.PanTilt | PtzMovement.Zoom));
			Assert.Equal(PixelFormat.Gray8, Helper.Convert(Helper.Convert(PixelFormat.Gray8)));
			// Unknown has no native match and comes out as BGRx.
			Assert.Equal(Galrarel.IFrameImageRaw.PixelFormat_t.BGRx, Helper.Convert(PixelFormat.Unknown));
			Assert.Equal(MediaCoding.Jpeg, Helper.Convert(Helper.Convert(MediaCoding.Jpeg)));
			Assert.Equal(Galrarel.IRequestParams.QueryMatch_t.qmLess, Helper.Convert(QueryMatch.Less));
			// Closest comes out as qmAny.
			Assert.Equal(Galrarel.IRequestParams.QueryMatch_t.qmAny, Helper.Convert(QueryMatch.Closest));
		}

		[Fact]
		public void HelperMonthConversionsGoBothWays()
		{
			// Two private overloads share this name; the one taking an int converts to native, the
			// other back.
			MethodInfo[] months = typeof(Helper).GetMethods(BindingFlags.NonPublic | BindingFlags.Static).Where(m => m.Name == "ConvertMonth_").ToArray();
			MethodInfo toNative = months.Single(m => m.GetParameters()[0].ParameterType == typeof(int));
			MethodInfo fromNative = months.Single(m => m != toNative);

			for (int month = 1; month <= 12; month++)
			{
				object native = toNative.Invoke(null, new object[] { month });
				// The native value must be the Month_t member whose numeric value equals the
				// month; it is compared by name because Invoke returns a boxed object.
				Assert.Equal(((Galrarel.IDateTime.Month_t)month).ToString(), native.ToString());
				Assert.Equal(month, fromNative.Invoke(null, new[] { native }));
			}
			// Out of range input does not throw: 13 becomes January, and an unknown native value
			// becomes 0.
			Assert.Equal(Galrarel.IDateTime.Month_t.January, toNative.Invoke(null, new object[] { 13 }));
			Assert.Equal(0, fromNative.Invoke(null, new object[] { (Galrarel.IDateTime.Month_t)99 }));
		}
	}
}
