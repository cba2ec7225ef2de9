namespace TorreVio {
    /// <summary>
    /// Raised as an export moves on, with its state and how far it has got.
    /// </summary>
    public delegate void ExportProgressHandler(ExportState state, ExportProgress progress);
}
