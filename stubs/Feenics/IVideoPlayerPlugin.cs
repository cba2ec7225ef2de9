// Stand-in for the host program's contract assembly: the video-player plug-in as the host sees it.
using System;
using System.Threading.Tasks;

namespace Feenics.Keep.Windows.Contracts.VideoPlayer
{
    public interface IVideoPlayerPlugin : IDisposable
    {
        event EventHandler<SaveUserCredentialsEventArgs> SaveUserCredentials;
        event EventHandler<VideoPlayerMouseUpEventArgs> VideoPlayerMouseUp;

        string PluginName { get; }
        PluginType PluginType { get; }

        void SetUserCredentials(string userCredentials);
        Task<Camera[]> ImportCamerasAsync();
        Task SetCameraAsync(Camera camera);
        /// <summary>
        /// videoPlayerContainer is the host's WindowsFormsHost.
        /// </summary>
        void ShowVideoPlayer(object videoPlayerContainer);
        void Live();
        void Playback(DateTime start, DateTime end);
        void Play();
        void Pause();
        double Forward();
        double Rewind();
        void Seek(DateTime position);
        DateTime PlaybackPosition();
        void PanTilt(PanTiltType panTilt);
        void Zoom(ZoomType zoom);
        byte[] TakeSnapshot();
        void ExportClip(string fileName);
        void Disconnect();
    }
}
