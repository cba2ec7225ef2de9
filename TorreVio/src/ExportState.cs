namespace TorreVio {
    /// <summary>
    /// Where an export stands; Completed, Stopped and Failed end it.
    /// </summary>
    public enum ExportState {
        InProgress,
        Paused,
        Completed,
        Stopped,
        Failed
    }
}
