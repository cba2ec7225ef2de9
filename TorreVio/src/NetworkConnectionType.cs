namespace TorreVio {
    // ReSharper disable once InconsistentNaming
    public enum NetworkConnectionType {
        /// <summary>
        /// Explicit values keep the numbers fixed if names are added later.
        /// </summary>
        Unknown = 0,
        LAN = 1,
        WAN = 2
    }
}
