using System.Drawing;

namespace TorreVio {
    /// <summary>
    /// How an export writes its file: image size, the part of the image kept (fractions from 0 to
    /// 1), compression and the overlays drawn on it.
    /// </summary>
    public class ExportParamsAvi {
        public Size Resolution { get; set; }
        public float Left { get; set; }
        public float Top { get; set; }
        public float Right { get; set; }
        public float Bottom { get; set; }
        public CompressionFormat Compression { get; set; }
        public VideoOverlayOption VideoOverlays { get; set; }
    }
}
