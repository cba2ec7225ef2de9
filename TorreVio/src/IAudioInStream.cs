/*
 * Describes a disposable audio input stream that has its own Open and Close methods. Its other
 * members mirror the signatures of System.IO.Stream: the capability flags, Flush, Length,
 * Position, Seek, SetLength, and byte-array Read and Write.
 */
using System;
using System.IO;

namespace TorreVio {
    // ReSharper disable once InconsistentNaming
    public interface IAudioInStream : IDisposable {
        void Open();
        void Close();
        bool CanRead { get; }
        bool CanSeek { get; }
        bool CanWrite { get; }
        void Flush();
        long Length { get; }
        long Position { get; set; }
        long Seek(long offset, SeekOrigin origin);
        void SetLength(long value);
        int Read(byte[] buffer, int offset, int count);
        void Write(byte[] buffer, int offset, int count);
    }
}
