/*
 * Fetches single frames. Query turns RequestParams into native parameters and sends them with a
 * caller-chosen id. The native requestor answers through HandleRequestResult, and the answer is
 * posted with that id so callers can pair it with their request. Frame and AudioInStream wrap the
 * native frame and the native audio input that the requestor and the NVR hand out.
 */
using System;
using System.IO;

namespace TorreVio
{
    /// <summary>
    /// Asks the native requestor for single frames; each answer is raised through the invoker with
    /// the id it was asked with.
    /// </summary>
    internal class Requestor : IRequestor, Galrarel.IRequestorCallback
    {
        private readonly Galrarel.IRequestor m_pNative;

        public Requestor(Galrarel.IRequestor pNative)
        {
            m_pNative = pNative;
            // Registering here routes every answer to HandleRequestResult.
            pNative.SetCallback(this);
        }

        public event RequestResultFrameHandler ResultFrameReceived;

        /// <summary>
        /// Busy whenever the native side still counts any outstanding image.
        /// </summary>
        public bool IsBusy => OutstandingImageCount > 0;

        public uint OutstandingImageCount => m_pNative.OutstandingImageCount;

        public void Query(uint requestId, RequestParams @params)
        {
            // Each field is copied into a new native parameter object, and the round mode is
            // converted to the native enum.
            m_pNative.Query(requestId, new Galrarel.IRequestParams
            {
                DeviceId = @params.DeviceId,
                NvrUuid = @params.NvrUuid,
                Live = @params.Live,
                Timestamp = @params.Timestamp,
                TimestampMin = @params.TimestampMin,
                TimestampMax = @params.TimestampMax,
                TimestampRoundMode = Helper.Convert(@params.TimestampRoundMode),
                Resolution = @params.Resolution
            });
        }

        public void HandleRequestResult(uint requestId, Galrarel.MidalinError_t error, Galrarel.IFrame frame)
        {
            // The error is converted and a null frame stays null, so a handler may receive an id
            // and an error with no frame.
            Invoker.BeginInvoke(new RequestResultFrameHandler(RaiseResultFrameReceivedGuiT_),
                requestId, Helper.ToMidalinError(error), frame == null ? null : new Frame(frame));
        }

        private void RaiseResultFrameReceivedGuiT_(uint requestId, MidalinError error, IFrame frame)
        {
            ResultFrameReceived?.Invoke(requestId, error, frame);
        }

        public void Dispose()
        {
            m_pNative.Dispose();
        }
    }

    /// <summary>
    /// A frame the native requestor drew; its bytes are the coded image.
    /// </summary>
    internal class Frame : IFrame
    {
        private readonly Galrarel.IFrame m_pNative;

        public Frame(Galrarel.IFrame pNative)
        {
            m_pNative = pNative;
        }

        public MediaCoding Type => Helper.Convert(m_pNative.Coding);

        public DateTime Timestamp => m_pNative.Timestamp;

        public byte[] GetAsArray()
        {
            // Returns a clone, so changes to the returned array do not reach the frame's data.
            return (byte[])m_pNative.Data.Clone();
        }

        public System.IO.Stream GetAsStream()
        {
            // No copy is made here: the stream reads the frame's own buffer and is read-only,
            // because writable is false.
            return new MemoryStream(m_pNative.Data, false);
        }

        public void Dispose()
        {
            m_pNative.Dispose();
        }
    }

    /// <summary>
    /// A camera's audio, read as PCM from the native audio input.
    /// </summary>
    internal class AudioInStream : IAudioInStream
    {
        private readonly Galrarel.IAudioIn m_pNative;

        public AudioInStream(Galrarel.IAudioIn pNative)
        {
            m_pNative = pNative;
        }

        /// <summary>
        /// Every member forwards straight to the native audio input.
        /// </summary>
        public void Open() => m_pNative.Open();
        public void Close() => m_pNative.Close();
        public bool CanRead => m_pNative.CanRead;
        public bool CanSeek => m_pNative.CanSeek;
        public bool CanWrite => m_pNative.CanWrite;
        public void Flush() => m_pNative.Flush();
        public long Length => m_pNative.Length;

        public long Position
        {
            get { return m_pNative.Position; }
            set { m_pNative.Position = value; }
        }

        public long Seek(long offset, SeekOrigin origin) => m_pNative.Seek(offset, origin);
        public void SetLength(long value) => m_pNative.SetLength(value);
        public int Read(byte[] buffer, int offset, int count) => m_pNative.Read(buffer, offset, count);
        public void Write(byte[] buffer, int offset, int count) => m_pNative.Write(buffer, offset, count);
        public void Dispose() => m_pNative.Dispose();
    }
}
