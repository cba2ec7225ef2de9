/*
 * Turns a frame into a System.Drawing Bitmap through a single method.
 */
using System.Drawing;

namespace TorreVio {
    public interface IFrameBitmapRepresentation {
        Bitmap GetBitmap();
    }
}
