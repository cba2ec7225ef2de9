/*
 * Eight pan and tilt directions numbered from 0 in row order, from upper left to lower right, with
 * no center value.
 */
namespace TorreVio {
    public enum PanTiltDirection {
        UpLeft,   // 0
        Up,
        UpRight,
        Left,
        Right,
        DownLeft,
        Down,
        DownRight
    }
}
