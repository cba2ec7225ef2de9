// Stand-in for the native video SDK's audio input from a camera: the stand-in devices hear
// silence, delivered as PCM in the asked format at its real rate once the stream is open.
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;

namespace Galrarel
{
    public class IAudioIn : Stream
    {
        private readonly int m_bytesPerSecond;
        private readonly Stopwatch m_clock = new Stopwatch();
        private long m_delivered;

        internal IAudioIn(uint sampleRate, ushort channels, ushort bitsPerSample)
        {
            m_bytesPerSecond = (int)sampleRate * channels * bitsPerSample / 8;
        }

        public void Open()
        {
            m_clock.Start();
        }

        public override bool CanRead => true;
        public override bool CanSeek => false;
        public override bool CanWrite => false;
        public override long Length => throw new NotSupportedException();

        public override long Position
        {
            get { return m_delivered; }
            set { throw new NotSupportedException(); }
        }

        /// <summary>
        /// Waits until some audio has come in since the last read, then returns up to count bytes
        /// of it; 0 once the stream is closed or before it is opened.
        /// </summary>
        public override int Read(byte[] buffer, int offset, int count)
        {
            long available;
            while (true)
            {
                if (!m_clock.IsRunning)
                {
                    return 0;
                }
                available = (long)(m_clock.Elapsed.TotalSeconds * m_bytesPerSecond) - m_delivered;
                if (available >= Math.Min(count, m_bytesPerSecond / 50))
                {
                    break;
                }
                Thread.Sleep(5);
            }
            int read = (int)Math.Min(count, available);
            Array.Clear(buffer, offset, read);
            m_delivered += read;
            return read;
        }

        public override void Close()
        {
            m_clock.Stop();
            base.Close();
        }

        public override void Flush() { }
        public override long Seek(long offset, SeekOrigin origin) => throw new NotSupportedException();
        public override void SetLength(long value) => throw new NotSupportedException();
        public override void Write(byte[] buffer, int offset, int count) => throw new NotSupportedException();
    }
}
