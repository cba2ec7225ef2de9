// Stand-in for the native video SDK's frame requestor: each query draws the frame of the asked
// camera that matches the asked time and hands it back, JPEG-encoded, on a thread of its own.
using System;
using System.Drawing;
using System.Threading;

namespace Galrarel
{
    public partial class IRequestParams
    {
        public string DeviceId { get; set; }
        public string NvrUuid { get; set; }
        public bool Live { get; set; }
        public DateTime Timestamp { get; set; }
        public DateTime TimestampMin { get; set; }
        public DateTime TimestampMax { get; set; }
        public QueryMatch_t TimestampRoundMode { get; set; }
        public Size Resolution { get; set; }
    }

    public class IFrame : IDisposable
    {
        private byte[] m_data;

        internal IFrame(MediaCoding_t coding, DateTime timestamp, byte[] data)
        {
            Coding = coding;
            Timestamp = timestamp;
            m_data = data;
        }

        public MediaCoding_t Coding { get; }
        public DateTime Timestamp { get; }
        public byte[] Data => m_data;

        public void Dispose()
        {
            m_data = null;
        }
    }

    public class IRequestor : IDisposable
    {
        private readonly IClient m_client;
        private IRequestorCallback m_callback;
        private int m_outstanding;

        public IRequestor(IClient client)
        {
            m_client = client;
        }

        public uint OutstandingImageCount => (uint)m_outstanding;

        public void SetCallback(IRequestorCallback callback)
        {
            m_callback = callback;
        }

        /// <summary>
        /// Answers on a pool thread: the frame, or NotFound with no frame when the camera is not on
        /// a logged-in NVR or has no frame that matches.
        /// </summary>
        public void Query(uint requestId, IRequestParams requestParams)
        {
            Interlocked.Increment(ref m_outstanding);
            ThreadPool.QueueUserWorkItem(_ =>
            {
                IEntityCamera camera = m_client.FindCamera(requestParams.NvrUuid, requestParams.DeviceId);
                DateTime? time = null;
                if (camera != null)
                {
                    time = requestParams.Live ? camera.FindFrame(DateTime.UtcNow, IRequestParams.QueryMatch_t.qmAny, DateTime.MinValue, DateTime.MaxValue)
                        : camera.FindFrame(requestParams.Timestamp, requestParams.TimestampRoundMode, requestParams.TimestampMin, requestParams.TimestampMax);
                }
                IFrame frame = time == null ? null : new IFrame(MediaCoding_t.mediaCodingJFIF, time.Value, camera.EncodeFrame(time.Value,
                    requestParams.Resolution.IsEmpty ? camera.ImageSize : requestParams.Resolution, new RelativeGraphicRect_t { right = 1, bottom = 1 }));
                Interlocked.Decrement(ref m_outstanding);
                m_callback?.HandleRequestResult(requestId, frame == null ? MidalinError_t.NotFound : MidalinError_t.Success, frame);
            });
        }

        public void Dispose()
        {
            m_callback = null;
        }
    }
}
