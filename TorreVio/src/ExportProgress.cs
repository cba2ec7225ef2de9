namespace TorreVio {
    /// <summary>
    /// How far an export has got, in percent of the clip (0 to 100).
    /// </summary>
    public struct ExportProgress {
        public uint percent;
    }
}
