// Stand-in for the host program's contract assembly: the values the host passes to the plug-in.
namespace Feenics.Keep.Windows.Contracts.VideoPlayer
{
    public enum PluginType
    {
        ThirdParty,
    }

    /// <summary>
    /// The direction to move in; Moving stops the move.
    /// </summary>
    public enum PanTiltType
    {
        Moving,
        Up,
        Down,
        Left,
        Right,
        UpLeft,
        UpRight,
        DownLeft,
        DownRight,
    }

    /// <summary>
    /// Moving stops the zoom.
    /// </summary>
    public enum ZoomType
    {
        Moving,
        ZoomIn,
        ZoomOut,
    }
}
