// Stand-in for the host program's contract assembly: the arguments of the plug-in's events.
using System;

namespace Feenics.Keep.Windows.Contracts.VideoPlayer
{
    public class SaveUserCredentialsEventArgs : EventArgs
    {
        /// <summary>
        /// The plug-in's own object; the host stores it as JSON and hands that JSON back to
        /// SetUserCredentials.
        /// </summary>
        public object UserCredentials { get; set; }
    }

    public class VideoPlayerMouseUpEventArgs : EventArgs
    {
        public Camera SelectedCamera { get; set; }
    }
}
