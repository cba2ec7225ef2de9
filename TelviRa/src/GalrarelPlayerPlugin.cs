/*
 * Connects the host's video-player plugin contract to an NVR SDK. Login builds an SDK instance and
 * control center, resolves and authenticates one NVR and creates the requestor; ImportCamerasAsync
 * calls it to turn the NVR's devices into host Camera records whose JSON metadata names the
 * server, and SetCameraAsync calls it to match such a record back to an SDK camera. Live and
 * Playback rebuild the stream group and window and hand them to the viewer panel made by
 * ShowVideoPlayer, so that panel and a selected camera must exist first. Play, Pause, Seek, rate
 * steps, export and snapshot act on that group.
 */
using TorreVio;
using Feenics.Keep.Windows.Contracts.VideoPlayer;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Forms.Integration;

namespace TelviRa
{
    [Export(typeof(IVideoPlayerPlugin))]
    public partial class GalrarelPlayerPlugin : IVideoPlayerPlugin
    {
        /// <summary>
        /// Raised with the whole credentials list after each successful login in
        /// ImportCamerasAsync, so the host can persist it; a subscriber must be attached before
        /// cameras are imported because the event is invoked directly.
        /// </summary>
        public event EventHandler<SaveUserCredentialsEventArgs> SaveUserCredentials;
        /// <summary>
        /// Raised on mouse-up over the viewer panel, carrying the host camera last set by
        /// SetCameraAsync.
        /// </summary>
        public event EventHandler<VideoPlayerMouseUpEventArgs> VideoPlayerMouseUp;

        /// <summary>
        /// These SDK handles are replaced on each Login and disposed by CleanupCurrentSdkInstance.
        /// </summary>
        private GalrarelSdk _sdk;
        private IGalrarelControlCenter _controlCenter;
        private INvr _nvr;
        private IEntityCamera _selectedCamera;
        private IStreamGroup _streamGroup;
        private IStreamWindow _streamWindow;
        private IRequestor _requestor;
        private RequestParams _reqParams;
        /// <summary>
        /// ImportCamerasAsync keeps one entry per host, compared case-insensitively, which
        /// SetCameraAsync relies on because SingleOrDefault throws when two entries share a host;
        /// SetUserCredentials replaces the whole list.
        /// </summary>
        private GalrarelLoginDetails.CredentialsList _userCredentials = new GalrarelLoginDetails.CredentialsList();
        private PlaybackMode _currPlaybackMode = PlaybackMode.Live;
        private ViewerPanel _viewerPanel;
        private Camera _feenicsCamera;
        /// <summary>
        /// Clip bounds set by Playback and reused by Live's BeginStreaming call and by ExportClip;
        /// both stay DateTime.MinValue until the first Playback.
        /// </summary>
        private DateTime _recordedStartTime = DateTime.MinValue;
        private DateTime _recordedEndTime = DateTime.MinValue;
        /// <summary>
        /// Rate stepped by Forward and Rewind and reapplied by Play.
        /// </summary>
        private double _currSpeed = 1;
        /// <summary>
        /// Cleared by TakeSnapshot before each query and returned after the wait on oSignalEvent.
        /// </summary>
        private byte[] _snapShot;
        private ManualResetEvent oSignalEvent = new ManualResetEvent(false);
        /// <summary>
        /// Non-null only while an export runs; ExportClip and the progress handler reach it from
        /// other threads through its Dispatcher.
        /// </summary>
        private ExportProgressDialog _exportProgressDialog;
        private LoginForm _loginForm = new LoginForm();

        public string PluginName => "Galrarel";
        public PluginType PluginType => PluginType.ThirdParty;

        public GalrarelPlayerPlugin()
        {
        }

        /// <summary>
        /// A logout failure is reported in a message box instead of being thrown, so Dispose
        /// carries on.
        /// </summary>
        public void Disconnect()
        {
            try
            {
                _nvr.Logout();
            }
            catch (Exception)
            {
                System.Windows.Forms.MessageBox.Show("Error disconnecting.");
            }
        }

        public void Dispose()
        {
            // Logout is attempted only for an authenticated NVR; before any login _nvr is null and
            // this is skipped.
            if (_nvr != null && _nvr.Authenticated)
            {
                Disconnect();
            }

            // Dropping the subscribers stops the host being called back after disposal.
            SaveUserCredentials = null;
            VideoPlayerMouseUp = null;
            _viewerPanel?.EndStreaming();
            _viewerPanel = null;

            // Runs after the panel has ended streaming, so the stream group and window are no
            // longer in use when disposed.
            CleanupCurrentSdkInstance();
        }

        /// <summary>
        /// Returns at once; the export and its cleanup run on a thread-pool task.
        /// </summary>
        public void ExportClip(string fileName)
        {
            // The export runs off the calling thread while the progress dialog, shown first, stays
            // on it; the loop polls the dialog, so a closed dialog cancels the export.
            _exportProgressDialog = new ExportProgressDialog();
            _exportProgressDialog.Show();

            Task.Run(async () =>
            {
                // Exports at 960x720 as H.264 MP4 with no overlays, covering the bounds from the
                // last Playback; before any Playback both bounds are DateTime.MinValue.
                var exportParams = new ExportParamsAvi
                {
                    Resolution = new System.Drawing.Size(960, 720),
                    Left = 0,
                    Top = 0,
                    Bottom = 1,
                    Right = 1,
                    Compression = CompressionFormat.H264_MP4,
                    VideoOverlays = VideoOverlayOption.None
                };

                IExport exportInf = null;

                // CreateExport reports failure through its return code, checked by ErrorHelper; on
                // success exportInf holds the export to run.
                if (!ErrorHelper.IsError(_controlCenter.CreateExport(exportParams, _selectedCamera, _recordedStartTime, _recordedEndTime, fileName, out exportInf)))
                {
                    exportInf?.Start();
                    // Progress events go to ExportInf_ProgressChanged, which moves each update to
                    // the dialog's thread.
                    exportInf.ProgressChanged += ExportInf_ProgressChanged;

                    // Polls every 100 ms until the export leaves InProgress and Paused, or until
                    // the dialog's Closed event has set IsClosed.
                    while ((exportInf.State == ExportState.InProgress || exportInf.State == ExportState.Paused) &&
                        _exportProgressDialog?.IsClosed != true)
                    {
                        await Task.Delay(100);
                    }

                    // Stop runs on both ways out of the loop, so a cancelled export is halted as
                    // well as a finished one.
                    exportInf.Stop();
                    // Close has to run on the dialog's thread; clearing the field inside the same
                    // call makes later progress callbacks do nothing.
                    _exportProgressDialog?.Dispatcher.Invoke(() =>
                    {
                        _exportProgressDialog.Close();
                        _exportProgressDialog = null;
                    });
                    exportInf.Dispose();
                }
                else
                {
                    _exportProgressDialog?.Dispatcher.Invoke(() =>
                    {
                        _exportProgressDialog.Close();
                        _exportProgressDialog = null;
                    });
                    // Shown from the worker task after the dialog has been closed.
                    System.Windows.Forms.MessageBox.Show("Error exporting clip.", "Export Error", System.Windows.Forms.MessageBoxButtons.OK);
                }
            });
        }

        /// <summary>
        /// Runs on the export's thread; the inner null check covers the field being cleared between
        /// the outer check and the marshalled call.
        /// </summary>
        private void ExportInf_ProgressChanged(ExportState state, ExportProgress progress)
        {
            _exportProgressDialog?.Dispatcher.Invoke(() =>
            {
                if (_exportProgressDialog != null)
                {
                    _exportProgressDialog.ProgressBar.Value = progress.percent;
                }
            });
        }

        /// <summary>
        /// Steps the rate up by one, first lifting any negative rate to zero: -3 becomes 1, 1
        /// becomes 2. The stream group must exist, so Live or Playback has to run first.
        /// </summary>
        public double Forward()
        {
            if (_currSpeed < 0)
            {
                _currSpeed = 0;
            }

            _currSpeed++;
            _streamGroup.Speed = _currSpeed;

            return _currSpeed;
        }

        /// <summary>
        /// Returns an empty array when the form is cancelled, login fails, or the NVR reports no
        /// devices; cameras come only from an NVR that is valid and authenticated.
        /// </summary>
        public async Task<Camera[]> ImportCamerasAsync()
        {
            var cameras = new List<Camera>();

            // Have user log in to Galrarel server
            _loginForm = new LoginForm();

            if (_loginForm.ShowDialog() != System.Windows.Forms.DialogResult.OK)
            {
                return cameras.ToArray();
            }

            var creds = new GalrarelLoginDetails
            {
                ServerHost = _loginForm.ServerHost,
                Username = _loginForm.Username,
                Password = _loginForm.Password,
                Port = _loginForm.Port
            };

            if (!await Login(creds))
            {
                System.Windows.Forms.MessageBox.Show("Error logging in to server.", "Login Error", System.Windows.Forms.MessageBoxButtons.OK);
                return cameras.ToArray();
            }

            // Replacing instead of appending keeps a single entry per host, matched without regard
            // to case.
            _userCredentials.UserCredentials.RemoveAll(uc => uc.ServerHost.Equals(_loginForm.ServerHost, StringComparison.InvariantCultureIgnoreCase));
            _userCredentials.UserCredentials.Add(creds);

            if (_nvr.Valid && _nvr.Authenticated)
            {
                // Waits up to 10 seconds, checking every 250 ms, for the NVR to become Ready; on
                // timeout it goes on with whatever devices are listed.
                var waitEndTime = DateTime.Now.AddSeconds(10);

                while (!_nvr.Ready && DateTime.Now < waitEndTime)
                {
                    await Task.Delay(TimeSpan.FromMilliseconds(250));
                }

                if (!_nvr.HasDevices)
                {
                    SaveUserCredentials(this, new SaveUserCredentialsEventArgs() { UserCredentials = _userCredentials });
                    return cameras.ToArray();
                }

                foreach (var device in _nvr.Devices)
                {
                    // Only a device's first entity is considered; a device whose first entity is
                    // not a camera is skipped.
                    var camera = device.Entities.First() as IEntityCamera;

                    if (camera != null)
                    {
                        // The metadata records the NVR's hostname so SetCameraAsync can later find
                        // credentials for this camera's server.
                        cameras.Add(new Camera
                        {
                            CommonName = camera.Name,
                            Id = camera.DeviceId,
                            IsPTZ = camera.GetControllingPtz() != null,
                            Metadata = JsonConvert.SerializeObject(new Metadata
                            {
                                Server = _nvr.Hostname
                            })
                        });
                    }
                }
            }

            // Credentials are saved once login succeeded, even if no camera was found.
            SaveUserCredentials(this, new SaveUserCredentialsEventArgs() { UserCredentials = _userCredentials });

            return cameras.ToArray();
        }

        /// <summary>
        /// Uses the same readiness wait and first-entity rule as ImportCamerasAsync but returns SDK
        /// cameras; empty when there is no authenticated NVR.
        /// </summary>
        private async Task<List<IEntityCamera>> GetCamerasFromNvr()
        {
            var cameras = new List<IEntityCamera>();

            if (_nvr == null || !_nvr.Authenticated)
            {
                return cameras;
            }

            var waitEndTime = DateTime.Now.AddSeconds(10);

            while (!_nvr.Ready && DateTime.Now < waitEndTime)
            {
                await Task.Delay(TimeSpan.FromMilliseconds(250));
            }

            foreach (var device in _nvr.Devices)
            {
                var camera = device.Entities.First() as IEntityCamera;

                if (camera != null)
                {
                    cameras.Add(camera);
                }
            }

            return cameras;
        }

        /// <summary>
        /// Tears down any previous SDK session before starting a new one, so one NVR connection
        /// exists at a time. Each failure, including an exception such as a null loginDetails,
        /// shows a message box and returns false.
        /// </summary>
        private async Task<bool> Login(GalrarelLoginDetails loginDetails)
        {
            try
            {
                CleanupCurrentSdkInstance();

                // Auto-discovery is off, so the control center knows only the NVR added below.
                var initParams = new SdkInitParams(6, 14)
                {
                    AutoDiscoverNvrs = false,
                    ServiceMode = true
                };

                _sdk = new GalrarelSdk();
                _controlCenter = _sdk.CreateInstance(initParams);

                IPEndPoint ipEndpoint = null;
                if (!string.IsNullOrEmpty(loginDetails.ServerHost))
                {
                    // A host that is not a literal IP address is resolved through DNS and its
                    // first address used.
                    if (!IPAddress.TryParse(loginDetails.ServerHost, out IPAddress ipAddress))
                    {
                        ipAddress = Dns.GetHostAddresses(loginDetails.ServerHost)[0];
                    }

                    // A missing port is filled with the SDK default and written back into
                    // loginDetails, the same object kept in the credentials list.
                    if (!loginDetails.Port.HasValue)
                    {
                        loginDetails.Port = _controlCenter.DefaultNvrPortNumber;
                    }

                    ipEndpoint = new IPEndPoint(ipAddress, _controlCenter.DefaultNvrPortNumber);
                }

                _controlCenter.AddNvr(loginDetails.ServerHost, loginDetails.Port.HasValue ? loginDetails.Port.Value : _controlCenter.DefaultNvrPortNumber);

                _nvr = null;

                // Polls GetNvr every 100 ms for up to 10 seconds, blocking the calling thread with
                // Thread.Sleep, until the added NVR shows up at the resolved address.
                DateTime timeout = DateTime.Now + new TimeSpan(0, 0, 10);

                while (DateTime.Now < timeout && _nvr == null)
                {
                    _nvr = _controlCenter.GetNvr(ipEndpoint.Address);

                    if (_nvr == null)
                    {
                        Thread.Sleep(100);
                    }
                }

                if (_nvr == null)
                {
                    System.Windows.Forms.MessageBox.Show(string.Format("Unable to connect to NVR at {0} (IP: [{1}])", loginDetails.ServerHost, ipEndpoint.Address), "Error", System.Windows.Forms.MessageBoxButtons.OK);
                    return false;
                }

                // Any result other than Successful counts as failure; _nvr then stays set but
                // unauthenticated.
                LoginResult result = _nvr.Login(loginDetails.Username, loginDetails.Password);

                if (result != LoginResult.Successful)
                {
                    System.Windows.Forms.MessageBox.Show(string.Format("Error logging into NVR at {0} (IP: [{1}]) with username {2}", loginDetails.ServerHost, ipEndpoint.Address, loginDetails.Username), "Error", System.Windows.Forms.MessageBoxButtons.OK);
                    return false;
                }

                // The requestor serves TakeSnapshot's queries; its handler is attached on each new
                // requestor because the previous one went with the old session.
                _requestor = _controlCenter.CreateRequestor();
                _requestor.ResultFrameReceived += Requestor_ResultFrameReceived;

                return true;
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(string.Concat("Error logging in to Galrarel ACC. Error: ", ex.Message), "Error", System.Windows.Forms.MessageBoxButtons.OK);
                return false;
            }
        }

        /// <summary>
        /// Disposes the SDK and the objects made from it; called before each Login and from
        /// Dispose.
        /// </summary>
        private void CleanupCurrentSdkInstance()
        {
            _sdk?.Dispose();
            _controlCenter?.Dispose();
            _streamGroup?.Dispose();
            _streamWindow?.Dispose();
            _requestor?.Dispose();
            _reqParams?.Dispose();
        }

        private void CreateStreamControl(PlaybackMode playbackMode, DateTime? startTime = null, DateTime? endTime = null)
        {
            // A new stream group is created on every Live or Playback call; the previous group and
            // its stream window are disposed first.
            _streamWindow?.Dispose();
            _streamGroup?.Dispose();
            _streamGroup = _controlCenter.CreateStreamGroup(playbackMode);

            // Live needs no extra setup; Recorded requires both bounds and places the group at
            // startTime within them.
            switch (playbackMode)
            {
                case PlaybackMode.Live:
                    break;
                case PlaybackMode.Recorded:
                    {
                        if (startTime == null || endTime == null)
                        {
                            throw new InvalidOperationException(@"Start Time and End Time are required to play recorded video.");
                        }

                        _streamGroup.SetCurrentPositionWithBounds((DateTime)startTime, (DateTime)endTime, (DateTime)startTime);
                        break;
                    }
            }

            // The window binds the selected camera to the new group; Live and Playback check the
            // result afterwards.
            if (_streamGroup != null)
            {
                _controlCenter.CreateStreamWindow(_selectedCamera, _streamGroup, out _streamWindow);
            }
        }

        /// <summary>
        /// Each missing camera, window or group shows a message box and returns without streaming.
        /// On success the panel is sized to its parent; the clip bounds passed are those of the
        /// last Playback, or MinValue.
        /// </summary>
        public void Live()
        {
            _currPlaybackMode = PlaybackMode.Live;
            CreateStreamControl(PlaybackMode.Live);

            if (_selectedCamera == null)
            {
                System.Windows.Forms.MessageBox.Show("No Camera selected.");
                return;
            }

            if (_streamWindow == null)
            {
                System.Windows.Forms.MessageBox.Show("No Stream Window.");
                return;
            }

            if (_streamGroup == null)
            {
                System.Windows.Forms.MessageBox.Show("No Stream Group.");
                return;
            }

            _viewerPanel.BeginStreaming(_selectedCamera, _streamWindow, _streamGroup, _recordedStartTime, _recordedEndTime);
            _viewerPanel.Height = _viewerPanel.Parent.Height;
            _viewerPanel.Width = _viewerPanel.Parent.Width;
        }

        /// <summary>
        /// Sends the chosen direction to the camera's controlling PTZ with the same 0.50 argument
        /// every time; Moving stops pan and tilt instead. A camera with no controlling PTZ is
        /// ignored.
        /// </summary>
        public void PanTilt(PanTiltType panTilt)
        {
            var selectedCameraPtz = _selectedCamera.GetControllingPtz();

            if (selectedCameraPtz == null)
            {
                return;
            }

            switch (panTilt)
            {
                case PanTiltType.Right:
                    selectedCameraPtz.MovePanTilt(PanTiltDirection.Right, 0.50f);
                    break;
                case PanTiltType.Up:
                    selectedCameraPtz.MovePanTilt(PanTiltDirection.Up, 0.50f);
                    break;
                case PanTiltType.UpRight:
                    selectedCameraPtz.MovePanTilt(PanTiltDirection.UpRight, 0.50f);
                    break;
                case PanTiltType.Down:
                    selectedCameraPtz.MovePanTilt(PanTiltDirection.Down, 0.50f);
                    break;
                case PanTiltType.Left:
                    selectedCameraPtz.MovePanTilt(PanTiltDirection.Left, 0.50f);
                    break;
                case PanTiltType.DownLeft:
                    selectedCameraPtz.MovePanTilt(PanTiltDirection.DownLeft, 0.50f);
                    break;
                case PanTiltType.DownRight:
                    selectedCameraPtz.MovePanTilt(PanTiltDirection.DownRight, 0.50f);
                    break;
                case PanTiltType.UpLeft:
                    selectedCameraPtz.MovePanTilt(PanTiltDirection.UpLeft, 0.50f);
                    break;
                case PanTiltType.Moving:
                    selectedCameraPtz.StopPanTilt();
                    break;
            }
        }

        public void Pause()
        {
            _streamGroup.Pause();
        }

        /// <summary>
        /// Reapplying the stored rate lets Forward or Rewind steps made while paused take effect.
        /// </summary>
        public void Play()
        {
            _streamGroup.Speed = _currSpeed;
            _streamGroup.Play();
        }

        /// <summary>
        /// An empty or reversed range, such as start equal to end, throws before the bounds or
        /// stream change. The bounds are then stored for Live and ExportClip and the group is
        /// rebuilt at start; a missing camera, window or group shows a message box instead of
        /// streaming.
        /// </summary>
        public void Playback(DateTime start, DateTime end)
        {
            _currPlaybackMode = PlaybackMode.Recorded;

            if (start >= end)
            {
                throw new InvalidOperationException("Recorded video clip must have a start time before the end time.");
            }

            _recordedStartTime = start;
            _recordedEndTime = end;

            CreateStreamControl(PlaybackMode.Recorded, start, end);

            if (_selectedCamera == null)
            {
                System.Windows.Forms.MessageBox.Show("No Camera selected.");
            }
            else if (_streamWindow == null)
            {
                System.Windows.Forms.MessageBox.Show("No Stream Window.");
            }
            else if (_streamGroup == null)
            {
                System.Windows.Forms.MessageBox.Show("No Stream Group.");
            }
            else
            {
                _viewerPanel.BeginStreaming(_selectedCamera, _streamWindow, _streamGroup, _recordedStartTime, _recordedEndTime);
            }
        }

        /// <summary>
        /// Reads the current stream group, so Live or Playback must have created one.
        /// </summary>
        public DateTime PlaybackPosition()
        {
            return _streamGroup.CurrentPosition;
        }

        /// <summary>
        /// Steps the rate down by one, jumping from the normal rate 1 straight to -1: 1 gives -1,
        /// -1 gives -2, 3 gives 2.
        /// </summary>
        public double Rewind()
        {
            if (_currSpeed == 1)
            {
                _currSpeed = 0;
            }

            _currSpeed--;
            _streamGroup.Speed = _currSpeed;

            return _currSpeed;
        }

        public void Seek(DateTime position)
        {
            _streamGroup.SetCurrentPosition(position);
        }

        /// <summary>
        /// Finds the server named in the camera's metadata, logs in with stored credentials and
        /// prompts through ImportCamerasAsync when none are stored or they fail. It then selects
        /// the SDK camera whose device id matches, compared without regard to case.
        /// </summary>
        public async Task SetCameraAsync(Camera camera)
        {
            var metadata = JsonConvert.DeserializeObject<Metadata>(camera.Metadata);

            // SingleOrDefault throws if two entries share this host.
            var creds = _userCredentials.UserCredentials.SingleOrDefault(u => u.ServerHost.Equals(metadata.Server, StringComparison.InvariantCultureIgnoreCase));
            bool hasCredentials = creds != null;

            if (creds == null)
            {
                // ImportCamerasAsync has already logged in and updated the list; creds is read
                // again only when it returned cameras.
                if ((await ImportCamerasAsync())?.Any() == true)
                {
                    creds = _userCredentials.UserCredentials.SingleOrDefault(u => u.ServerHost.Equals(metadata.Server, StringComparison.InvariantCultureIgnoreCase));
                }
            }

            // Login runs again even after an import, rebuilding the session with the found
            // credentials; when stored credentials fail, the user is prompted once more.
            if (!await Login(creds) && hasCredentials && (await ImportCamerasAsync())?.Any() == true)
            {
                creds = _userCredentials.UserCredentials.SingleOrDefault(u => u.ServerHost.Equals(metadata.Server, StringComparison.InvariantCultureIgnoreCase));
            }

            if (creds == null)
            {
                System.Windows.Forms.MessageBox.Show("Error logging in to server.", "Error", System.Windows.Forms.MessageBoxButtons.OK);
                return;
            }

            var cameras = await GetCamerasFromNvr();

            try
            {
                if (!cameras.Any(c => c.DeviceId.Equals(camera.Id, StringComparison.InvariantCultureIgnoreCase)))
                {
                    System.Windows.Forms.MessageBox.Show("Camera is not in the list of valid cameras.", "Error", System.Windows.Forms.MessageBoxButtons.OK);
                    return;
                }
            }
            catch (Exception)
            {
                // Continue trying to set camera.
            }

            // First throws if no camera matches, which the check above normally rules out.
            _selectedCamera = cameras.First(c => c.DeviceId.Equals(camera.Id, StringComparison.InvariantCultureIgnoreCase));
            _feenicsCamera = camera;
        }

        /// <summary>
        /// Replaces the whole list with the host's stored JSON; null, empty or whitespace input
        /// keeps the current list.
        /// </summary>
        public void SetUserCredentials(string userCredentials)
        {
            if (!string.IsNullOrWhiteSpace(userCredentials))
            {
                _userCredentials = JsonConvert.DeserializeObject<GalrarelLoginDetails.CredentialsList>(userCredentials);
            }
        }

        /// <summary>
        /// The container must be a WindowsFormsHost or the casts throw. Any previous panel is
        /// disposed, and the resize handler is removed before being added so repeated calls leave
        /// one subscription.
        /// </summary>
        public void ShowVideoPlayer(object videoPlayerContainer)
        {
            _viewerPanel?.Dispose();
            _viewerPanel = new ViewerPanel();
            _viewerPanel.MouseUp += _viewerPanel_MouseUp;
            _viewerPanel.Show();
            ((WindowsFormsHost)videoPlayerContainer).Child = _viewerPanel;
            ((WindowsFormsHost)videoPlayerContainer).SizeChanged -= GalrarelPlayerPlugin_SizeChanged;
            ((WindowsFormsHost)videoPlayerContainer).SizeChanged += GalrarelPlayerPlugin_SizeChanged;
        }

        /// <summary>
        /// Passes the host's new size to the panel layout; a layout error becomes a message box
        /// instead of an exception.
        /// </summary>
        private void GalrarelPlayerPlugin_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            try
            {
                _viewerPanel.DoLayout_(e.NewSize.Width, e.NewSize.Height);
            }
            catch
            {
                System.Windows.Forms.MessageBox.Show("Error resizing video player.", "Error", System.Windows.Forms.MessageBoxButtons.OK);
            }
        }

        private void _viewerPanel_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            VideoPlayerMouseUp?.Invoke(this, new VideoPlayerMouseUpEventArgs
            {
                SelectedCamera = _feenicsCamera
            });
        }

        /// <summary>
        /// Asks for the frame closest to the current playback position of the selected camera and
        /// blocks until the result arrives or the wait runs out; the stream group must exist for
        /// PlaybackPosition.
        /// </summary>
        public byte[] TakeSnapshot()
        {
            _snapShot = null;
            // Stored in a field so the next snapshot, or CleanupCurrentSdkInstance on the next
            // login, disposes it.
            _reqParams?.Dispose();
            _reqParams = new RequestParams()
            {
                DeviceId = _selectedCamera.DeviceId,
                NvrUuid = _selectedCamera.ReportingNvrUuid,
                DataStoreUuid = _selectedCamera.ReportingDataStoreUuid,
                Live = false,
                TimestampMin = new DateTime(1753, 1, 1),
                TimestampMax = new DateTime(9998, 12, 31),
                Resolution = _selectedCamera.DefaultImageSize,
                Timestamp = PlaybackPosition(),
                TimestampRoundMode = QueryMatch.Closest,
            };

            // Every snapshot query uses the same request id.
            uint iRequestId = 100;
            // Reset so this snapshot waits for its own result.
            oSignalEvent.Reset();
            _requestor.Query(iRequestId, _reqParams);
            // Blocks until the requestor's result handler sets the event, or for at most 10
            // seconds; with no result in that time the snapshot is null.
            oSignalEvent.WaitOne(TimeSpan.FromSeconds(10));

            return _snapShot;
        }

        /// <summary>
        /// Zooms the controlling PTZ in or out, or stops zooming for Moving; a camera with no
        /// controlling PTZ is ignored.
        /// </summary>
        public void Zoom(ZoomType zoom)
        {
            var selectedCameraPtz = _selectedCamera.GetControllingPtz();

            if (selectedCameraPtz == null)
            {
                return;
            }

            switch (zoom)
            {
                case ZoomType.ZoomIn:
                    selectedCameraPtz.MoveZoom(true);
                    break;
                case ZoomType.ZoomOut:
                    selectedCameraPtz.MoveZoom(false);
                    break;
                case ZoomType.Moving:
                    selectedCameraPtz.StopZoom();
                    break;
            }
        }
    }
}
