/*
 * Each test runs in its own SdkSession, using its cameras, Center and Nvr to drive the GalrarelSdk
 * wrappers. The tests cover PTZ moves read back from the native camera's position, stream-group
 * clocks in recorded and live mode, frame requests answered by id, AVI exports watched through
 * progress events, and an audio-in stream. Timing checks use sleeps with ranges wide enough for
 * scheduling delay. Event checks wait on reset events through SdkSession.Wait, or on a countdown
 * with a timeout.
 */
using System;
using System.Drawing;
using System.IO;
using System.Text;
using System.Threading;

using TorreVio;
using Xunit;

namespace BackEnd.Tests
{
	/// <summary>
	/// PTZ, stream groups, frame requests, exports and audio in through GalrarelSdk against the
	/// stand-in NVR, and the playback clock's rules.
	/// </summary>
	[Collection("Sdk")]
	public class SdkMediaTests
	{
		/// <summary>
		/// Reads pan, tilt and zoom straight off the native camera, bypassing the PTZ wrapper. This
		/// works only when the IEntityCamera is an EntityCamera.
		/// </summary>
		private static Galrarel.AbsolutePtz_t Position(IEntityCamera camera)
		{
			return ((EntityCamera)camera).GetNative().Ptz.Position;
		}

		/// <summary>
		/// Camera 0 is expected to have a PTZ and camera 1 none. After 300 ms moving up-right while
		/// zooming in, all three values must have grown. Sampling again 200 ms after the stops
		/// shows the motion really ended. A short move left must then lower pan and leave tilt
		/// unchanged.
		/// </summary>
		[Fact]
		public void PtzMovesTheWayAskedUntilStopped()
		{
			using (var session = new SdkSession())
			{
				IEntityCamera gate = session.Camera(0);
				IEntityPtz ptz = gate.GetControllingPtz();
				Assert.Null(session.Camera(1).GetControllingPtz());
				Galrarel.AbsolutePtz_t start = Position(gate);

				Assert.Equal(MidalinError.Success, ptz.MovePanTilt(PanTiltDirection.UpRight, 1f));
				ptz.MoveZoom(true);
				Thread.Sleep(300);
				ptz.StopPanTilt();
				ptz.StopZoom();
				Galrarel.AbsolutePtz_t stopped = Position(gate);
				Thread.Sleep(200);

				Assert.True(stopped.pan > start.pan && stopped.tilt > start.tilt && stopped.zoom > start.zoom);
				Assert.Equal(stopped, Position(gate));
				ptz.MovePanTilt(PanTiltDirection.Left, 1f);
				Thread.Sleep(100);
				ptz.StopPanTilt();
				Assert.True(Position(gate).pan < stopped.pan && Position(gate).tilt == stopped.tilt);
			}
		}

		/// <summary>
		/// At speed 4, 500 ms of play should move the clock about 2 seconds (4 × 0.5). The range
		/// 1.6 to 3.2 leaves room for timer slack. Pausing must freeze the position, and each event
		/// must have fired at least once by the end.
		/// </summary>
		[Fact]
		public void RecordedGroupPlaysAtItsSpeedAndHoldsWhenPaused()
		{
			using (var session = new SdkSession())
			{
				IStreamGroup group = session.Center.CreateStreamGroup(PlaybackMode.Recorded);
				DateTime start = DateTime.UtcNow.AddMinutes(-30);
				var timeChanged = new ManualResetEventSlim();
				var infoChanged = new ManualResetEventSlim();
				group.TimeChanged += () => timeChanged.Set();
				group.InfoChanged += () => infoChanged.Set();

				Assert.Equal(MidalinError.Success, group.SetCurrentPositionWithBounds(start, start.AddMinutes(10), start));
				group.Speed = 4;
				group.Play();
				Thread.Sleep(500);
				double moved = (group.CurrentPosition - start).TotalSeconds;
				group.Pause();
				DateTime held = group.CurrentPosition;
				Thread.Sleep(200);

				Assert.InRange(moved, 1.6, 3.2);
				Assert.Equal(held, group.CurrentPosition);
				Assert.True(group.IsPaused);
				Assert.Equal(PlaybackMode.Recorded, group.Mode);
				SdkSession.Wait(timeChanged);
				SdkSession.Wait(infoChanged);
				group.Dispose();
			}
		}

		/// <summary>
		/// The bounds span one second, and the start is at min + 500 ms. The steps imply 100 ms per
		/// call: one forward gives 600 ms, then two back give 400 ms. A seek past max must be
		/// refused and leave 400 ms in place. Playing at -2 from 400 ms reaches min after 200 ms of
		/// the 500 ms sleep, and the group must then stop there paused. With Repeat on, playing at
		/// 4 from max - 100 ms passes max after 25 ms, yet after 400 ms the group must still be
		/// playing and inside the bounds.
		/// </summary>
		[Fact]
		public void RecordedClockKeepsToItsBounds()
		{
			using (var session = new SdkSession())
			{
				IStreamGroup group = session.Center.CreateStreamGroup(PlaybackMode.Recorded);
				DateTime min = DateTime.UtcNow.AddMinutes(-30), max = min.AddSeconds(1);
				group.SetCurrentPositionWithBounds(min, max, min.AddMilliseconds(500));

				group.Step(true);
				Assert.Equal(min.AddMilliseconds(600), group.CurrentPosition);
				group.Step(false);
				group.Step(false);
				Assert.Equal(min.AddMilliseconds(400), group.CurrentPosition);
				Assert.Equal(MidalinError.OutOfBounds, group.SetCurrentPosition(max.AddSeconds(1)));
				Assert.Equal(min.AddMilliseconds(400), group.CurrentPosition);
				group.GetCurrentTimeBounds(out DateTime low, out DateTime high);
				Assert.Equal(new[] { min, max }, new[] { low, high });

				group.Speed = -2;
				group.Play();
				Thread.Sleep(500);
				Assert.Equal(min, group.CurrentPosition);
				Assert.True(group.IsPaused);

				group.SetCurrentPosition(max.AddMilliseconds(-100));
				group.Speed = 4;
				group.Repeat = true;
				group.Play();
				Thread.Sleep(400);
				Assert.False(group.IsPaused);
				Assert.InRange(group.CurrentPosition, min, max);
				group.Dispose();
			}
		}

		/// <summary>
		/// Live mode must track the wall clock to within a second and refuse any seek with an
		/// error.
		/// </summary>
		[Fact]
		public void LiveGroupFollowsNowAndTakesNoPosition()
		{
			using (var session = new SdkSession())
			{
				IStreamGroup group = session.Center.CreateStreamGroup(PlaybackMode.Live);
				group.Play();
				Thread.Sleep(50);

				Assert.InRange(group.CurrentPosition, DateTime.UtcNow.AddSeconds(-1), DateTime.UtcNow);
				Assert.True(ErrorHelper.IsError(group.SetCurrentPosition(DateTime.UtcNow.AddMinutes(-1))));
				group.Dispose();
			}
		}

		/// <summary>
		/// Answers arrive through the event keyed by query id, so the countdown of three waits for
		/// all of them. Both Closest (query 7) and Less (query 8) must return the frame stamped 40
		/// ms before the requested time. The decoded JPEG must have the requested size of 80 × 60.
		/// An unknown device id (query 9) must give an error and no frame.
		/// </summary>
		[Fact]
		public void RequestedFrameIsTheCamerasImageNearestTheTime()
		{
			using (var session = new SdkSession())
			{
				IEntityCamera hall = session.Camera(1);
				IRequestor requestor = session.Center.CreateRequestor();
				var answers = new System.Collections.Concurrent.ConcurrentDictionary<uint, Tuple<MidalinError, IFrame>>();
				var three = new CountdownEvent(3);
				requestor.ResultFrameReceived += (id, error, frame) => { answers[id] = Tuple.Create(error, frame); three.Signal(); };
				DateTime time = SdkSession.RecordedFrom.AddMinutes(5).AddMilliseconds(40);
				var request = new RequestParams
				{
					DeviceId = hall.DeviceId, NvrUuid = hall.ReportingNvrUuid, Timestamp = time, TimestampMin = DateTime.MinValue,
					TimestampMax = DateTime.MaxValue, TimestampRoundMode = QueryMatch.Closest, Resolution = new Size(80, 60)
				};

				requestor.Query(7, request);
				request.TimestampRoundMode = QueryMatch.Less;
				requestor.Query(8, request);
				request.DeviceId = "99";
				requestor.Query(9, request);
				Assert.True(three.Wait(TimeSpan.FromSeconds(10)));

				IFrame nearest = answers[7].Item2;
				Assert.Equal(MidalinError.Success, answers[7].Item1);
				Assert.Equal(MediaCoding.Jpeg, nearest.Type);
				Assert.Equal(time.AddMilliseconds(-40), nearest.Timestamp);
				using (var image = Image.FromStream(nearest.GetAsStream()))
				{
					Assert.Equal(new Size(80, 60), image.Size);
				}
				Assert.Equal(time.AddMilliseconds(-40), answers[8].Item2.Timestamp);
				Assert.True(ErrorHelper.IsError(answers[9].Item1));
				Assert.Null(answers[9].Item2);
				nearest.Dispose();
				requestor.Dispose();
			}
		}

		/// <summary>
		/// An end before the start must be refused with InvalidArgument and a null export. The real
		/// export runs from 65 seconds before RecordedFrom to 4 seconds after it. Progress must
		/// arrive as exactly 20, 40, 60, 80, 99 and then 100. Offset 48 is where a standard AVI
		/// file keeps the main header's total frame count, expected here to be 5.
		/// </summary>
		[Fact]
		public void ExportWritesTheClipAndReportsProgressToTheEnd()
		{
			using (var session = new SdkSession())
			{
				IEntityCamera gate = session.Camera(0);
				string file = Path.GetTempFileName();
				DateTime start = SdkSession.RecordedFrom.AddMinutes(-1).AddSeconds(-5);
				var exportParams = new ExportParamsAvi { Resolution = new Size(64, 48), Right = 1, Bottom = 1 };
				Assert.Equal(MidalinError.InvalidArgument, session.Center.CreateExport(exportParams, gate, start, start.AddSeconds(-1), file, out IExport none));
				Assert.Null(none);
				var progress = new System.Collections.Concurrent.ConcurrentQueue<uint>();
				var ended = new ManualResetEventSlim();

				session.Center.CreateExport(exportParams, gate, start, SdkSession.RecordedFrom.AddSeconds(4), file, out IExport export);
				export.ProgressChanged += (state, p) => { progress.Enqueue(p.percent); if (state != ExportState.InProgress) ended.Set(); };
				export.Start();

				SdkSession.Wait(ended);
				Assert.Equal(ExportState.Completed, export.State);
				Assert.Equal(new uint[] { 20, 40, 60, 80, 99, 100 }, progress);
				byte[] avi = File.ReadAllBytes(file);
				Assert.Equal("RIFF", Encoding.ASCII.GetString(avi, 0, 4));
				Assert.Equal("AVI ", Encoding.ASCII.GetString(avi, 8, 4));
				Assert.Equal(5, BitConverter.ToInt32(avi, 48));
				export.Dispose();
				File.Delete(file);
			}
		}

		/// <summary>
		/// Stop is called 200 ms into a 30-minute export. The state must end as Stopped, with at
		/// most 1799 frames written, fewer than the whole clip.
		/// </summary>
		[Fact]
		public void StoppedExportEndsEarly()
		{
			using (var session = new SdkSession())
			{
				string file = Path.GetTempFileName();
				var ended = new ManualResetEventSlim();
				session.Center.CreateExport(new ExportParamsAvi { Resolution = new Size(320, 240), Right = 1, Bottom = 1 }, session.Camera(0),
					SdkSession.RecordedFrom, SdkSession.RecordedFrom.AddMinutes(30), file, out IExport export);
				export.ProgressChanged += (state, p) => { if (state != ExportState.InProgress) ended.Set(); };

				export.Start();
				Thread.Sleep(200);
				export.Stop();

				SdkSession.Wait(ended);
				Assert.Equal(ExportState.Stopped, export.State);
				Assert.InRange(BitConverter.ToInt32(File.ReadAllBytes(file), 48), 0, 1799);
				export.Dispose();
				File.Delete(file);
			}
		}

		/// <summary>
		/// buffer[0] is set to 1 so that reading silence visibly overwrites it with 0. After Close,
		/// Read must return 0 bytes.
		/// </summary>
		[Fact]
		public void AudioInOpensReadsSilenceAndCloses()
		{
			using (var session = new SdkSession())
			{
				IAudioInStream audio = session.Nvr.CreateAudioInStream(session.Camera(0), new FormatParams());
				var buffer = new byte[4000];
				buffer[0] = 1;

				audio.Open();
				int read = audio.Read(buffer, 0, buffer.Length);

				Assert.InRange(read, 1, buffer.Length);
				Assert.Equal(0, buffer[0]);
				Assert.True(audio.CanRead);
				audio.Close();
				Assert.Equal(0, audio.Read(buffer, 0, buffer.Length));
				audio.Dispose();
			}
		}
	}
}
