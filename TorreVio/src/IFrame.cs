/*
 * Represents a disposable media frame with a MediaCoding type and a timestamp, whose data can be
 * read as a byte array or as a stream.
 */
using System;
using System.IO;

namespace TorreVio {
    public interface IFrame : IDisposable {
        MediaCoding Type { get; }
        DateTime Timestamp { get; }
        byte[] GetAsArray();
        System.IO.Stream GetAsStream();
    }
}
