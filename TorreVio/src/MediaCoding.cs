namespace TorreVio {
    // ReSharper disable once InconsistentNaming
    public enum MediaCoding {
        /// <summary>
        /// Values are not consecutive; store and compare them by name, not by position.
        /// </summary>
        Unknown,
        Raw = 256,
        Jpeg = 259,
        H264 = 513
    }
}
