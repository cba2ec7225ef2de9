// Stand-in for a camera's pan-tilt-zoom head: it keeps a pan, tilt and zoom that change at the
// asked speed from the moment a move starts until it stops.
using System;
using System.Diagnostics;

namespace Galrarel
{
    public partial class IEntityPtz : IEntity
    {
        private const float DegreesPerSecond = 60f;
        private const float ZoomPerSecond = 2f;

        private readonly object m_lock = new object();
        private readonly Stopwatch m_clock = Stopwatch.StartNew();
        private float m_pan, m_tilt, m_zoom = 1f;
        private float m_panSpeed, m_tiltSpeed, m_zoomSpeed;
        private double m_since;

        internal IEntityPtz(string deviceId, string name, string nvrUuid)
            : base(deviceId, name, nvrUuid)
        {
        }

        /// <summary>
        /// Pan in degrees (-180 to 180, right is positive), tilt in degrees (-90 to 90, up is
        /// positive) and zoom factor (1 to 20), as they stand now.
        /// </summary>
        public AbsolutePtz_t Position
        {
            get
            {
                lock (m_lock)
                {
                    Update_();
                    return new AbsolutePtz_t { pan = m_pan, tilt = m_tilt, zoom = m_zoom };
                }
            }
        }

        public MidalinError_t MovePanTilt(PanTiltDirection_t direction, float speed)
        {
            int x = 0, y = 0;
            switch (direction)
            {
                case PanTiltDirection_t.UpLeft: x = -1; y = 1; break;
                case PanTiltDirection_t.Up: y = 1; break;
                case PanTiltDirection_t.UpRight: x = 1; y = 1; break;
                case PanTiltDirection_t.Left: x = -1; break;
                case PanTiltDirection_t.Right: x = 1; break;
                case PanTiltDirection_t.DownLeft: x = -1; y = -1; break;
                case PanTiltDirection_t.Down: y = -1; break;
                case PanTiltDirection_t.DownRight: x = 1; y = -1; break;
                default: return MidalinError_t.InvalidArgument;
            }
            return MovePanTiltAt_(x * speed * DegreesPerSecond, y * speed * DegreesPerSecond);
        }

        public MidalinError_t StopPanTilt()
        {
            return MovePanTiltAt_(0f, 0f);
        }

        public MidalinError_t MoveZoom(bool zoomIn)
        {
            lock (m_lock)
            {
                Update_();
                m_zoomSpeed = zoomIn ? ZoomPerSecond : -ZoomPerSecond;
            }
            return MidalinError_t.Success;
        }

        public MidalinError_t StopZoom()
        {
            lock (m_lock)
            {
                Update_();
                m_zoomSpeed = 0f;
            }
            return MidalinError_t.Success;
        }

        private MidalinError_t MovePanTiltAt_(float panSpeed, float tiltSpeed)
        {
            lock (m_lock)
            {
                Update_();
                m_panSpeed = panSpeed;
                m_tiltSpeed = tiltSpeed;
            }
            return MidalinError_t.Success;
        }

        private void Update_()
        {
            double now = m_clock.Elapsed.TotalSeconds;
            float seconds = (float)(now - m_since);
            m_since = now;
            m_pan = Math.Max(-180f, Math.Min(180f, m_pan + m_panSpeed * seconds));
            m_tilt = Math.Max(-90f, Math.Min(90f, m_tilt + m_tiltSpeed * seconds));
            m_zoom = Math.Max(1f, Math.Min(20f, m_zoom + m_zoomSpeed * seconds));
        }
    }
}
