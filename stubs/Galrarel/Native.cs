// Stand-in for the native video SDK's plain values: boost::mutex, the rectangle and
// position structs, and the native functions that fill them in.
namespace boost
{
    /// <summary>
    /// A native mutex.
    /// </summary>
    public class mutex
    {
    }
}

namespace Galrarel
{
    public struct AbsolutePtz_t
    {
        public float pan;
        public float tilt;
        public float zoom;
    }

    public struct RelativeGraphicRect_t
    {
        public float top;
        public float bottom;
        public float left;
        public float right;
    }

    public struct GraphicRect_t
    {
        public ushort top;
        public ushort bottom;
        public ushort left;
        public ushort right;
    }
}

/// <summary>
/// The native SDK's free functions.
/// </summary>
public static unsafe class Module1
{
    public static void SetAbsolutePtz(Galrarel.AbsolutePtz_t* pPtz, float pan, float tilt, float zoom)
    {
        pPtz->pan = pan;
        pPtz->tilt = tilt;
        pPtz->zoom = zoom;
    }

    public static void SetRelativeGraphicRect(Galrarel.RelativeGraphicRect_t* pRect, float top, float bottom, float left, float right)
    {
        pRect->top = top;
        pRect->bottom = bottom;
        pRect->left = left;
        pRect->right = right;
    }

    public static void SetGraphicRect(Galrarel.GraphicRect_t* pRect, ushort top, ushort bottom, ushort left, ushort right)
    {
        pRect->top = top;
        pRect->bottom = bottom;
        pRect->left = left;
        pRect->right = right;
    }
}
