// Stand-in for the native video SDK's plain values: std::string, boost::mutex, the rectangle and
// position structs, and the native functions that fill them in.
namespace std
{
    /// <summary>
    /// A native string as the SDK hands it over.
    /// </summary>
    public class cc
    {
        private readonly string m_value;

        public cc(string value)
        {
            m_value = value;
        }

        public string c_str()
        {
            return m_value;
        }
    }
}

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
    public static void kab(Galrarel.AbsolutePtz_t* a, float pan, float tilt, float zoom)
    {
        a->pan = pan;
        a->tilt = tilt;
        a->zoom = zoom;
    }

    public static void kaa(Galrarel.RelativeGraphicRect_t* a, float top, float bottom, float left, float right)
    {
        a->top = top;
        a->bottom = bottom;
        a->left = left;
        a->right = right;
    }

    public static void jzx(Galrarel.GraphicRect_t* a, ushort top, ushort bottom, ushort left, ushort right)
    {
        a->top = top;
        a->bottom = bottom;
        a->left = left;
        a->right = right;
    }
}
