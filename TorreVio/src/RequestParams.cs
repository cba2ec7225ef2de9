using System;
using System.Drawing;

namespace TorreVio {
    /// <summary>
    /// Which frame IRequestor.Query asks for: the camera, the time (or the live image), the range
    /// the answer must fall in, how a time between frames is matched, and the image size.
    /// </summary>
    public class RequestParams : IDisposable {
        public string DeviceId { get; set; }
        public string NvrUuid { get; set; }
        public string DataStoreUuid { get; set; }
        public bool Live { get; set; }
        public DateTime Timestamp { get; set; }
        public DateTime TimestampMin { get; set; }
        public DateTime TimestampMax { get; set; }
        public QueryMatch TimestampRoundMode { get; set; }
        public Size Resolution { get; set; }

        /// <summary>
        /// The values are plain managed data, so there is nothing to release.
        /// </summary>
        public void Dispose() {
        }
    }
}
