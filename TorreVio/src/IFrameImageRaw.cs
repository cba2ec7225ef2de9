/*
 * Lets an image frame be read as bytes or as a stream in a requested TorreVio PixelFormat and
 * stride, in addition to its default format, or read as a Bitmap.
 */
using System.IO;

namespace TorreVio {
    public interface IFrameImageRaw : IFrameImage, IFrameBitmapRepresentation {
        PixelFormat DefaultPixelFormat { get; }
        byte[] GetAsArray(PixelFormat format, ushort stride);
        System.IO.Stream GetAsStream(PixelFormat format, ushort stride);
    }
}
