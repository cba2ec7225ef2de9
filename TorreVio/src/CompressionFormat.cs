namespace TorreVio {
    /// <summary>
    /// Compression asked of an export.
    /// </summary>
    public enum CompressionFormat {
        H264_MP4
    }
}
