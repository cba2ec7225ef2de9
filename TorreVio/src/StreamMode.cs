namespace TorreVio {
    // ReSharper disable once InconsistentNaming
    public enum StreamMode {
        /// <summary>
        /// Whether a panel shows live video or recorded playback.
        /// </summary>
        Live,
        Playback,
    }
}
