using System;
using System.Net;

namespace TorreVio {
    // ReSharper disable once InconsistentNaming
    public interface IGalrarelControlCenter : IDisposable {
        /// <summary>
        /// The port NVRs listen on unless told otherwise.
        /// </summary>
        ushort DefaultNvrPortNumber { get; }

        /// <summary>
        /// Adds the NVR at hostname and port and connects to it in the background; GetNvr finds it
        /// by its address once it is added.
        /// </summary>
        MidalinError AddNvr(string hostname, int port);
        INvr GetNvr(IPAddress address);

        IRequestor CreateRequestor();
        IStreamGroup CreateStreamGroup(PlaybackMode mode);
        /// <summary>
        /// A window that shows the camera's video on the group's clock; streamWindow is null when
        /// an error comes back.
        /// </summary>
        MidalinError CreateStreamWindow(IEntityCamera camera, IStreamGroup streamGroup, out IStreamWindow streamWindow);
        /// <summary>
        /// An export of the camera's recording from startTime to endTime into fileName; it starts
        /// with IExport.Start.
        /// </summary>
        MidalinError CreateExport(ExportParamsAvi exportParams, IEntityCamera camera, DateTime startTime, DateTime endTime, string fileName, out IExport export);
    }
}
