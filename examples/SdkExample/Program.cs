/*
 * A command-line walk through the TorreVio SDK. It adds and logs into one NVR, lists cameras, jogs
 * the first PTZ found and plays ten recorded seconds. It then fetches one frame and exports the
 * same ten seconds as an AVI. Events come on SDK threads, so the frame and export steps wait on
 * ManualResetEvents with timeouts. It returns 2 on bad usage, 1 when no NVR is found or login
 * fails, and 0 otherwise.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using TorreVio;

namespace SdkExample
{
    /// <summary>
    /// Connects to an NVR, lists its cameras, moves a PTZ camera, plays recorded video for a moment,
    /// and saves a frame and a 10-second clip of the first camera into a folder.
    /// Usage: SdkExample host port user password folder
    /// </summary>
    internal static class Program
    {
        private static int Main(string[] args)
        {
            if (args.Length != 5)
            {
                Console.Error.WriteLine("usage: SdkExample host port user password folder");
                return 2;
            }
            Directory.CreateDirectory(args[4]);
            using (var sdk = new GalrarelSdk())
            {
                // ServiceMode is needed because Main never pumps messages. The SDK raises events
                // on its own thread while Main blocks in Sleep and WaitOne.
                IGalrarelControlCenter center = sdk.CreateInstance(new SdkInitParams(6, 14) { ServiceMode = true });
                center.AddNvr(args[0], int.Parse(args[1]));
                // The NVR is looked up by the first IP address DNS returns for args[0]. Null means
                // none is known there.
                INvr nvr = center.GetNvr(Dns.GetHostAddresses(args[0])[0]);
                if (nvr == null)
                {
                    Console.Error.WriteLine("No NVR at {0}:{1}", args[0], args[1]);
                    return 1;
                }
                LoginResult login = nvr.Login(args[2], args[3]);
                Console.WriteLine("{0} ({1}, version {2}): login {3}", nvr.Name, nvr.Address, nvr.NvrSoftwareVersion, login);
                if (login != LoginResult.Successful)
                {
                    return 1;
                }

                // Only the first entity of each device is considered, and OfType keeps just the
                // cameras. A device with no entities makes First throw.
                var cameras = nvr.Devices.Select(d => d.Entities.First()).OfType<IEntityCamera>().ToList();
                foreach (IEntityCamera camera in cameras)
                {
                    Console.WriteLine("camera {0} '{1}' {2}x{3}{4}", camera.DeviceId, camera.Name, camera.DefaultImageSize.Width,
                        camera.DefaultImageSize.Height, camera.GetControllingPtz() != null ? " PTZ" : string.Empty);
                }

                // Takes the PTZ of the first camera that has one. If none has one, the step is
                // skipped.
                IEntityPtz ptz = cameras.Select(c => c.GetControllingPtz()).FirstOrDefault(p => p != null);
                if (ptz != null)
                {
                    ptz.MovePanTilt(PanTiltDirection.Right, 0.5f);
                    Thread.Sleep(1000);
                    ptz.StopPanTilt();
                    Console.WriteLine("moved camera {0} right for a second", ptz.DeviceId);
                }

                // The window ends a minute ago and lasts 10 seconds: at 12:00:00 UTC it runs from
                // 11:58:50 to 11:59:00.
                DateTime end = DateTime.UtcNow.AddMinutes(-1);
                DateTime start = end.AddSeconds(-10);
                IStreamGroup group = center.CreateStreamGroup(PlaybackMode.Recorded);
                // Playback is bounded to the window and starts at its beginning. The sleep below
                // lets it run before CurrentPosition is read.
                group.SetCurrentPositionWithBounds(start, end, start);
                group.Play();
                Thread.Sleep(1500);
                Console.WriteLine("recorded playback from {0:HH:mm:ss.f} is at {1:HH:mm:ss.f}", start, group.CurrentPosition);
                group.Dispose();

                // Throws if no camera was found.
                IEntityCamera first = cameras[0];
                IRequestor requestor = center.CreateRequestor();
                // The callback sets this on an SDK thread whether a frame or an error arrives.
                var answered = new ManualResetEvent(false);
                requestor.ResultFrameReceived += (id, error, frame) =>
                {
                    if (frame != null)
                    {
                        File.WriteAllBytes(Path.Combine(args[4], "frame.jpg"), frame.GetAsArray());
                        Console.WriteLine("frame {0} of {1:HH:mm:ss.f} saved", id, frame.Timestamp);
                        frame.Dispose();
                    }
                    else
                    {
                        Console.WriteLine("frame {0}: {1}", id, error);
                    }
                    answered.Set();
                };
                // Query id 1 comes back as id in the callback. The request asks for a frame near
                // start, inside the window, at the camera's default size.
                requestor.Query(1, new RequestParams
                {
                    DeviceId = first.DeviceId,
                    NvrUuid = first.ReportingNvrUuid,
                    Timestamp = start,
                    TimestampMin = start,
                    TimestampMax = end,
                    TimestampRoundMode = QueryMatch.Closest,
                    Resolution = first.DefaultImageSize
                });
                // Waits at most 10 seconds. The requestor is disposed either way.
                answered.WaitOne(TimeSpan.FromSeconds(10));
                requestor.Dispose();

                string clip = Path.Combine(args[4], "clip.avi");
                var done = new ManualResetEvent(false);
                center.CreateExport(new ExportParamsAvi { Resolution = first.DefaultImageSize, Right = 1, Bottom = 1 }, first, start, end, clip, out IExport export);
                // The handler is attached before Start so no progress event is missed. Any state
                // other than InProgress releases the wait.
                export.ProgressChanged += (state, progress) =>
                {
                    Console.WriteLine("export {0} {1}%", state, progress.percent);
                    if (state != ExportState.InProgress)
                    {
                        done.Set();
                    }
                };
                export.Start();
                done.WaitOne(TimeSpan.FromSeconds(60));
                export.Dispose();
                // FileInfo.Length throws FileNotFoundException if no clip file was written.
                Console.WriteLine("clip saved to {0} ({1} bytes)", clip, new FileInfo(clip).Length);

                // Prints the result of Logout before the SDK is disposed.
                Console.WriteLine("logout {0}", nvr.Logout());
            }
            return 0;
        }
    }
}
