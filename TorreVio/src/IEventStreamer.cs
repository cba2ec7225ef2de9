using System;

namespace TorreVio {
    // ReSharper disable once InconsistentNaming
    public interface IEventStreamer : IDisposable {
        /// <summary>
        /// Raised for each new event on the server.
        /// </summary>
        event EventStreamerEventHandler NewEvent;
    }
}
