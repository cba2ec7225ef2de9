namespace TorreVio {
    /// <summary>
    /// How GalrarelSdk.CreateInstance starts the SDK. With ServiceMode the SDK delivers its events
    /// on a thread of its own; without it, on the thread that created the instance, which must
    /// pump messages.
    /// </summary>
    public class SdkInitParams {
        public SdkInitParams(byte versionMajor, byte versionMinor) {
            VersionMajor = versionMajor;
            VersionMinor = versionMinor;
        }

        /// <summary>
        /// The SDK version the caller was built against.
        /// </summary>
        internal byte VersionMajor { get; }
        internal byte VersionMinor { get; }

        public bool AutoDiscoverNvrs { get; set; }
        public bool ServiceMode { get; set; }
    }
}
