namespace TorreVio {
    /// <summary>
    /// The region of the image that a saved image panel shows.
    /// </summary>
    public struct PanelRoi {
    }
}
