/*
 * Hosts a video-player plug-in in a WPF window. MEF loads the IVideoPlayerPlugin export, and the
 * constructor wires its events, restores saved credentials, lets it draw into a WindowsFormsHost
 * and builds one button per plug-in call. The button jobs share _cameras, so Select first works
 * only after Import cameras has filled it. An exception from any job ends up in the status line.
 * Closing the window disposes the plug-in.
 */
using System;
using System.ComponentModel.Composition.Hosting;
using System.IO;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms.Integration;
using Feenics.Keep.Windows.Contracts.VideoPlayer;
using Newtonsoft.Json;

namespace PluginHost
{
    /// <summary>
    /// Does the host's part: finds the video-player plug-in through MEF, keeps its saved logins in a
    /// file beside the program, shows its player and runs each of its jobs from a button.
    /// </summary>
    public class MainWindow : Window
    {
        /// <summary>
        /// The MEF catalog, the credentials, the snapshot and the clip all live in this folder.
        /// </summary>
        private static readonly string ms_folder = AppDomain.CurrentDomain.BaseDirectory;
        private static readonly string ms_credentialsFile = Path.Combine(ms_folder, "credentials.json");

        private readonly IVideoPlayerPlugin _plugin;
        private readonly TextBlock _status = new TextBlock { Margin = new Thickness(4) };
        private readonly WrapPanel _buttons = new WrapPanel();
        /// <summary>
        /// Empty until Import cameras succeeds. Before that, Select first throws
        /// IndexOutOfRangeException on [0], and the click handler shows the message.
        /// </summary>
        private Camera[] _cameras = new Camera[0];

        /// <summary>
        /// WPF needs an STA UI thread. Run keeps this window up until it closes.
        /// </summary>
        [STAThread]
        public static void Main()
        {
            new Application().Run(new MainWindow());
        }

        public MainWindow()
        {
            // Only files named TelviRa.dll in the program folder are searched. GetExportedValue
            // throws unless exactly one IVideoPlayerPlugin export is found.
            var container = new CompositionContainer(new DirectoryCatalog(ms_folder, "TelviRa.dll"));
            _plugin = container.GetExportedValue<IVideoPlayerPlugin>();
            // Each SaveUserCredentials event overwrites the file with the credentials as JSON.
            // That text goes back to SetUserCredentials on the next start.
            _plugin.SaveUserCredentials += (s, e) => File.WriteAllText(ms_credentialsFile, JsonConvert.SerializeObject(e.UserCredentials));
            // When no camera is selected, ?. yields null and the text just ends in "over ".
            _plugin.VideoPlayerMouseUp += (s, e) => _status.Text = "Mouse up over " + e.SelectedCamera?.CommonName;
            if (File.Exists(ms_credentialsFile))
            {
                _plugin.SetUserCredentials(File.ReadAllText(ms_credentialsFile));
            }

            var host = new WindowsFormsHost();
            _plugin.ShowVideoPlayer(host);

            Add("Import cameras", async () =>
            {
                _cameras = await _plugin.ImportCamerasAsync();
                _status.Text = _cameras.Length + " cameras";
            });
            Add("Select first", async () =>
            {
                await _plugin.SetCameraAsync(_cameras[0]);
                _status.Text = "Selected " + _cameras[0].CommonName;
            });
            Add("Live", () => _plugin.Live());
            // Both ends read UtcNow, so the window is the five minutes up to the click, in UTC.
            Add("Last 5 minutes", () => _plugin.Playback(DateTime.UtcNow.AddMinutes(-5), DateTime.UtcNow));
            Add("Play", () => _plugin.Play());
            Add("Pause", () => _plugin.Pause());
            // The return values of Forward and Rewind are shown after "Speed".
            Add("Forward", () => _status.Text = "Speed " + _plugin.Forward());
            Add("Rewind", () => _status.Text = "Speed " + _plugin.Rewind());
            Add("Seek -1 min", () => _plugin.Seek(_plugin.PlaybackPosition().AddMinutes(-1)));
            Add("Snapshot", () =>
            {
                File.WriteAllBytes(Path.Combine(ms_folder, "snapshot.jpg"), _plugin.TakeSnapshot());
                _status.Text = "Snapshot at " + _plugin.PlaybackPosition();
            });
            Add("Export", () => _plugin.ExportClip(Path.Combine(ms_folder, "clip.avi")));
            // Sends Right, and after one second sends PanTiltType.Moving. The await keeps the UI
            // thread free in between, as in Zoom in.
            Add("Pan right", async () =>
            {
                _plugin.PanTilt(PanTiltType.Right);
                await Task.Delay(1000);
                _plugin.PanTilt(PanTiltType.Moving);
            });
            Add("Zoom in", async () =>
            {
                _plugin.Zoom(ZoomType.ZoomIn);
                await Task.Delay(1000);
                _plugin.Zoom(ZoomType.Moving);
            });
            Add("Disconnect", () => _plugin.Disconnect());

            var panel = new DockPanel();
            DockPanel.SetDock(_buttons, Dock.Top);
            DockPanel.SetDock(_status, Dock.Bottom);
            panel.Children.Add(_buttons);
            panel.Children.Add(_status);
            // LastChildFill is true by default in a DockPanel, so host, added last, fills the
            // space between the buttons and the status line.
            panel.Children.Add(host);
            Content = panel;
            Title = _plugin.PluginName;
            Width = 960;
            Height = 720;
            Closed += (s, e) => _plugin.Dispose();
        }

        /// <summary>
        /// Wraps a synchronous job as an already-finished task so both kinds of button share one
        /// handler. A throw from job happens inside the awaited call and is caught there too.
        /// </summary>
        private void Add(string text, Action job)
        {
            Add(text, () =>
            {
                job();
                return Task.CompletedTask;
            });
        }

        private void Add(string text, Func<Task> job)
        {
            var button = new Button { Content = text, Margin = new Thickness(2), Padding = new Thickness(6, 2, 6, 2) };
            // This is an async void handler. Awaiting inside try and catching every exception
            // keeps a failing job from escaping to the dispatcher, and the message replaces the
            // status text.
            button.Click += async (s, e) =>
            {
                try
                {
                    await job();
                }
                catch (Exception ex)
                {
                    _status.Text = ex.Message;
                }
            };
            _buttons.Children.Add(button);
        }
    }
}
