// Stand-in for a camera on the NVR: a device that records from its recorded-from time to now, one
// frame every FramePeriod, and draws each frame (its name and the frame's time on a plain
// background) with System.Drawing.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace Galrarel
{
    public class IEntityCamera : IEntity
    {
        /// <summary>
        /// GDI+ on Mono (libgdiplus) crashes when two threads draw text at once, so frames are drawn
        /// one at a time.
        /// </summary>
        private static readonly object s_drawing = new object();

        internal IEntityCamera(string deviceId, string name, string nvrUuid, Size imageSize, bool ptz, DateTime recordedFrom)
            : base(deviceId, name, nvrUuid)
        {
            ImageSize = imageSize;
            RecordedFrom = recordedFrom;
            Ptz = ptz ? new IEntityPtz(deviceId, name, nvrUuid) : null;
        }

        public Size ImageSize { get; }
        public DateTime RecordedFrom { get; }
        public IEntityPtz Ptz { get; }

        /// <summary>
        /// The recorded frame that matches time within minTime..maxTime, or null when there is none.
        /// </summary>
        public DateTime? FindFrame(DateTime time, IRequestParams.QueryMatch_t match, DateTime minTime, DateTime maxTime)
        {
            long period = IStreamGroup.FramePeriod.Ticks;
            long origin = RecordedFrom.Ticks;
            long first = Math.Max(IStreamGroup.ToUtc(minTime).Ticks, origin);
            long last = Math.Min(IStreamGroup.ToUtc(maxTime).Ticks, DateTime.UtcNow.Ticks);
            long lo = origin + (first - origin + period - 1) / period * period;
            long hi = origin + (last - origin) / period * period;
            long at = IStreamGroup.ToUtc(time).Ticks - origin;
            long frame;
            switch (match)
            {
                case IRequestParams.QueryMatch_t.qmGreater:
                    frame = Math.Max(lo, origin + (at >= 0 ? at / period + 1 : 0) * period);
                    break;
                case IRequestParams.QueryMatch_t.qmLess:
                    frame = Math.Min(hi, origin + ((at + period - 1) / period - 1) * period);
                    break;
                default:
                    frame = Math.Max(lo, Math.Min(hi, origin + (at + period / 2) / period * period));
                    break;
            }
            if (lo > hi || frame < lo || frame > hi)
            {
                return null;
            }
            return new DateTime(frame, DateTimeKind.Utc);
        }

        /// <summary>
        /// The frame at time, at the camera's own size.
        /// </summary>
        public Bitmap DrawFrame(DateTime time)
        {
            var bitmap = new Bitmap(ImageSize.Width, ImageSize.Height);
            lock (s_drawing)
            using (Graphics graphics = Graphics.FromImage(bitmap))
            using (var font = new Font(FontFamily.GenericSansSerif, Math.Max(8, ImageSize.Height / 16), GraphicsUnit.Pixel))
            {
                int hue = Math.Abs(DeviceId.GetHashCode() % 64);
                graphics.Clear(Color.FromArgb(32 + hue, 48, 96 - hue));
                string text = Name + "\n" + IStreamGroup.ToUtc(time).ToString("yyyy-MM-dd HH:mm:ss.f") + " UTC";
                if (Ptz != null)
                {
                    AbsolutePtz_t position = Ptz.Position;
                    text += string.Format("\npan {0:F1} tilt {1:F1} zoom {2:F1}", position.pan, position.tilt, position.zoom);
                }
                graphics.DrawString(text, font, Brushes.White, font.Size, font.Size);
            }
            return bitmap;
        }

        /// <summary>
        /// The part of the frame at time given as fractions of the image, as JPEG drawn at size.
        /// </summary>
        public byte[] EncodeFrame(DateTime time, Size size, RelativeGraphicRect_t part)
        {
            var source = RectangleF.FromLTRB(part.left * ImageSize.Width, part.top * ImageSize.Height, part.right * ImageSize.Width, part.bottom * ImageSize.Height);
            using (Bitmap frame = DrawFrame(time))
            using (var output = new Bitmap(size.Width, size.Height))
            using (var stream = new MemoryStream())
            {
                using (Graphics graphics = Graphics.FromImage(output))
                {
                    graphics.DrawImage(frame, new Rectangle(Point.Empty, size), source, GraphicsUnit.Pixel);
                }
                output.Save(stream, ImageFormat.Jpeg);
                return stream.ToArray();
            }
        }
    }
}
