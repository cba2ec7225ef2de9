/*
 * Adds image details to a frame: exposure time, output size, the source region in float and
 * integer forms, and the source size.
 */
using System;
using System.Drawing;

namespace TorreVio {
    public interface IFrameImage : IFrame {
        TimeSpan ExposureTime { get; }
        Size Size { get; }
        RectangleF SourceRoiF { get; }
        Rectangle SourceRoi { get; }
        Size SourceSize { get; }
    }
}
