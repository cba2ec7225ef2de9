namespace TorreVio {
    /// <summary>
    /// PCM format asked of an audio stream.
    /// </summary>
    public class FormatParams {
        public uint SampleRate { get; set; } = 8000;
        public ushort Channels { get; set; } = 1;
        public ushort BitsPerSample { get; set; } = 16;
    }
}
