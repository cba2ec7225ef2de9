// Stand-in for the native video SDK's stream and its renderer: while enabled, it paints the
// camera's frame at its group's current time into the control it was given, showing the displayed
// part of the image.
using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

namespace Galrarel
{
    public class NativeStream : IDisposable
    {
        private readonly IEntityCamera m_camera;
        private readonly IStreamGroup m_group;
        private readonly System.Threading.Timer m_timer;
        private IStreamCallback m_callback;
        private RelativeGraphicRect_t m_displayed = new RelativeGraphicRect_t { top = 0, bottom = 1, left = 0, right = 1 };
        private bool m_enable;

        public NativeStream(IEntityCamera camera, IStreamGroup group)
        {
            m_camera = camera;
            m_group = group;
            m_timer = new System.Threading.Timer(_ => Render_(), null, 0, (int)IStreamGroup.FramePeriod.TotalMilliseconds);
        }

        public Control Control { get; set; }
        public Size ImageSize => m_camera.ImageSize;
        public AbsolutePtz_t WarpedPosition { get; set; }
        public bool IsWarped => false;
        public IStream.ImgRotation_t Rotation => default(IStream.ImgRotation_t);
        public uint Overlays { get; set; }
        public bool AudioPresent => true;
        public bool EnableAudio { get; set; }
        public bool AudioOutPresent => false;
        public bool EnableAudioOut { get; set; }

        public bool Enable
        {
            get { return m_enable; }
            set
            {
                bool started = value && !m_enable;
                m_enable = value;
                if (started && AudioPresent)
                {
                    m_callback?.HandleStreamAudioAvailable();
                }
            }
        }

        public void SetCallback(IStreamCallback callback)
        {
            m_callback = callback;
        }

        /// <summary>
        /// The part of the image shown, as fractions of its size.
        /// </summary>
        public RelativeGraphicRect_t DisplayedRect
        {
            get { return m_displayed; }
            set
            {
                m_displayed = value;
                m_callback?.HandleImageBoundChange();
            }
        }

        /// <summary>
        /// The same part in pixels of the source image.
        /// </summary>
        public GraphicRect_t DisplayedPixelRect
        {
            get
            {
                Size size = ImageSize;
                return new GraphicRect_t
                {
                    top = (ushort)(m_displayed.top * size.Height), bottom = (ushort)(m_displayed.bottom * size.Height),
                    left = (ushort)(m_displayed.left * size.Width), right = (ushort)(m_displayed.right * size.Width)
                };
            }
            set
            {
                Size size = ImageSize;
                DisplayedRect = new RelativeGraphicRect_t
                {
                    top = (float)value.top / size.Height, bottom = (float)value.bottom / size.Height,
                    left = (float)value.left / size.Width, right = (float)value.right / size.Width
                };
            }
        }

        /// <summary>
        /// Where the image is drawn in the control: as large as fits, keeping the shown part's shape.
        /// </summary>
        public GraphicRect_t TargetRect
        {
            get
            {
                Control control = Control;
                Rectangle client = control == null ? Rectangle.Empty : control.ClientRectangle;
                Size size = ImageSize;
                float width = (m_displayed.right - m_displayed.left) * size.Width;
                float height = (m_displayed.bottom - m_displayed.top) * size.Height;
                float scale = Math.Min(client.Width / width, client.Height / height);
                int w = (int)(width * scale), h = (int)(height * scale);
                int x = (client.Width - w) / 2, y = (client.Height - h) / 2;
                return new GraphicRect_t { left = (ushort)x, right = (ushort)(x + w), top = (ushort)y, bottom = (ushort)(y + h) };
            }
        }

        /// <summary>
        /// Centres the shown part on a point of it (fractions of the shown part), within the image.
        /// </summary>
        public void Move(float x, float y)
        {
            Zoom(x, y, 1f);
        }

        /// <summary>
        /// Shows factor times less of the image around a point of the shown part (factor below 1
        /// shows more), never more than the whole image.
        /// </summary>
        public void Zoom(float x, float y, float factor)
        {
            RelativeGraphicRect_t r = m_displayed;
            float width = Math.Min(1f, (r.right - r.left) / factor);
            float height = Math.Min(1f, (r.bottom - r.top) / factor);
            float centreX = r.left + x * (r.right - r.left);
            float centreY = r.top + y * (r.bottom - r.top);
            float left = Math.Max(0f, Math.Min(1f - width, centreX - width / 2));
            float top = Math.Max(0f, Math.Min(1f - height, centreY - height / 2));
            DisplayedRect = new RelativeGraphicRect_t { left = left, right = left + width, top = top, bottom = top + height };
        }

        /// <summary>
        /// Moves a playback start forward to the start of the recording; false when it lies after
        /// the recording.
        /// </summary>
        public bool AdjustStart(DateTime start, out DateTime adjusted)
        {
            adjusted = IStreamGroup.ToUtc(start) < m_camera.RecordedFrom ? m_camera.RecordedFrom : IStreamGroup.ToUtc(start);
            return adjusted <= DateTime.UtcNow;
        }

        /// <summary>
        /// Moves a playback end back to now; false when it lies before the recording.
        /// </summary>
        public bool AdjustEnd(DateTime end, out DateTime adjusted)
        {
            DateTime now = DateTime.UtcNow;
            adjusted = IStreamGroup.ToUtc(end) > now ? now : IStreamGroup.ToUtc(end);
            return adjusted >= m_camera.RecordedFrom;
        }

        private void Render_()
        {
            Control control = Control;
            if (!m_enable || control == null || !control.IsHandleCreated)
            {
                return;
            }
            Bitmap frame = m_camera.DrawFrame(m_group.CurrentPosition);
            Size size = ImageSize;
            RelativeGraphicRect_t r = m_displayed;
            GraphicRect_t t = TargetRect;
            var source = RectangleF.FromLTRB(r.left * size.Width, r.top * size.Height, r.right * size.Width, r.bottom * size.Height);
            var target = Rectangle.FromLTRB(t.left, t.top, t.right, t.bottom);
            control.BeginInvoke(new MethodInvoker(() =>
            {
                using (frame)
                using (Graphics graphics = control.CreateGraphics())
                {
                    graphics.DrawImage(frame, target, source, GraphicsUnit.Pixel);
                }
            }));
        }

        public void Dispose()
        {
            m_timer.Dispose();
            m_enable = false;
            m_callback = null;
        }
    }
}
