// Stand-in for the native video SDK's export: it writes the recorded part of a clip, one frame a
// second, into an AVI file as Motion-JPEG (whatever compression is asked), and reports its
// progress to its callback.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text;
using System.Threading;

namespace Galrarel
{
    public partial class IExport : IDisposable
    {
        private readonly IEntityCamera m_camera;
        private readonly DateTime m_start;
        private readonly DateTime m_end;
        private readonly string m_fileName;
        private readonly Size m_size;
        private readonly RelativeGraphicRect_t m_rect;
        private IExportCallback m_callback;
        private Thread m_thread;
        private volatile bool m_stop;

        public IExport(IEntityCamera camera, DateTime start, DateTime end, string fileName, Size size, RelativeGraphicRect_t rect, CompressionFormat_t compression)
        {
            m_camera = camera;
            m_start = IStreamGroup.ToUtc(start);
            m_end = IStreamGroup.ToUtc(end);
            m_fileName = fileName;
            m_size = size;
            m_rect = rect;
            State = ExportState_t.InProgress;
        }

        public ExportState_t State { get; private set; }

        public void SetCallback(IExportCallback callback)
        {
            m_callback = callback;
        }

        public MidalinError_t Start()
        {
            if (m_thread != null)
            {
                return MidalinError_t.Failure;
            }
            m_thread = new Thread(Write_) { IsBackground = true, Name = "Export" };
            m_thread.Start();
            return MidalinError_t.Success;
        }

        /// <summary>
        /// Ends a running export early; the frames written so far stay in the file.
        /// </summary>
        public MidalinError_t Stop()
        {
            m_stop = true;
            if (m_thread != null && m_thread != Thread.CurrentThread)
            {
                m_thread.Join();
            }
            return MidalinError_t.Success;
        }

        private void Write_()
        {
            DateTime first = m_start < m_camera.RecordedFrom ? m_camera.RecordedFrom : m_start;
            DateTime last = m_end > DateTime.UtcNow ? DateTime.UtcNow : m_end;
            var times = new List<DateTime>();
            for (DateTime time = first; time <= last; time = time.AddSeconds(1))
            {
                times.Add(time);
            }
            var frames = new List<byte[]>();
            foreach (DateTime time in times)
            {
                if (m_stop)
                {
                    break;
                }
                frames.Add(m_camera.EncodeFrame(time, m_size, m_rect));
                Report_(ExportState_t.InProgress, Percent_(frames.Count, times.Count));
            }
            File.WriteAllBytes(m_fileName, Avi.Write(frames, m_size, 1));
            ExportState_t state = m_stop ? ExportState_t.Stopped : times.Count == 0 ? ExportState_t.Failed : ExportState_t.Completed;
            Report_(state, state == ExportState_t.Completed ? 100u : Percent_(frames.Count, times.Count));
        }

        /// <summary>
        /// Share of the frames written; 100 only once the file is complete.
        /// </summary>
        private static uint Percent_(int written, int total)
        {
            return (uint)Math.Min(99, written * 100 / Math.Max(1, total));
        }

        private unsafe void Report_(ExportState_t state, uint percent)
        {
            State = state;
            ExportProgress_t progress = new ExportProgress_t { percent = percent };
            m_callback?.HandleExportUpdate(&state, &progress);
        }

        public void Dispose()
        {
            Stop();
            m_callback = null;
        }
    }

    /// <summary>
    /// Writes Motion-JPEG frames into an AVI file (RIFF, one video stream, with an index).
    /// </summary>
    internal static class Avi
    {
        public static byte[] Write(List<byte[]> frames, Size size, int framesPerSecond)
        {
            var movi = new MemoryStream();
            var index = new MemoryStream();
            var mw = new BinaryWriter(movi);
            var iw = new BinaryWriter(index);
            int maxFrame = 0;
            foreach (byte[] frame in frames)
            {
                iw.Write(Encoding.ASCII.GetBytes("00dc"));
                iw.Write(0x10);
                iw.Write((int)movi.Length + 4);
                iw.Write(frame.Length);
                Chunk_(mw, "00dc", frame);
                maxFrame = Math.Max(maxFrame, frame.Length);
            }

            var avih = new BinaryWriter(new MemoryStream());
            foreach (int value in new[] { 1000000 / framesPerSecond, maxFrame * framesPerSecond, 0, 0x10, frames.Count, 0, 1, maxFrame, size.Width, size.Height, 0, 0, 0, 0 })
            {
                avih.Write(value);
            }
            var strh = new BinaryWriter(new MemoryStream());
            strh.Write(Encoding.ASCII.GetBytes("vidsMJPG"));
            foreach (int value in new[] { 0, 0, 0, 1, framesPerSecond, 0, frames.Count, maxFrame, -1, 0 })
            {
                strh.Write(value);
            }
            strh.Write((short)0);
            strh.Write((short)0);
            strh.Write((short)size.Width);
            strh.Write((short)size.Height);
            var strf = new BinaryWriter(new MemoryStream());
            strf.Write(40);
            strf.Write(size.Width);
            strf.Write(size.Height);
            strf.Write((short)1);
            strf.Write((short)24);
            strf.Write(Encoding.ASCII.GetBytes("MJPG"));
            foreach (int value in new[] { size.Width * size.Height * 3, 0, 0, 0, 0 })
            {
                strf.Write(value);
            }

            var strl = new BinaryWriter(new MemoryStream());
            Chunk_(strl, "strh", Bytes_(strh));
            Chunk_(strl, "strf", Bytes_(strf));
            var hdrl = new BinaryWriter(new MemoryStream());
            Chunk_(hdrl, "avih", Bytes_(avih));
            List_(hdrl, "strl", Bytes_(strl));
            var avi = new BinaryWriter(new MemoryStream());
            List_(avi, "hdrl", Bytes_(hdrl));
            List_(avi, "movi", movi.ToArray());
            Chunk_(avi, "idx1", index.ToArray());
            var file = new BinaryWriter(new MemoryStream());
            file.Write(Encoding.ASCII.GetBytes("RIFF"));
            file.Write((int)avi.BaseStream.Length + 4);
            file.Write(Encoding.ASCII.GetBytes("AVI "));
            file.Write(Bytes_(avi));
            return Bytes_(file);
        }

        private static byte[] Bytes_(BinaryWriter writer)
        {
            return ((MemoryStream)writer.BaseStream).ToArray();
        }

        private static void Chunk_(BinaryWriter writer, string id, byte[] data)
        {
            writer.Write(Encoding.ASCII.GetBytes(id));
            writer.Write(data.Length);
            writer.Write(data);
            if (data.Length % 2 == 1)
            {
                writer.Write((byte)0);
            }
        }

        private static void List_(BinaryWriter writer, string type, byte[] data)
        {
            writer.Write(Encoding.ASCII.GetBytes("LIST"));
            writer.Write(data.Length + 4);
            writer.Write(Encoding.ASCII.GetBytes(type));
            writer.Write(data);
        }
    }
}
