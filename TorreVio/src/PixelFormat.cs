/*
 * Pixel layouts for frame output: unknown, 8-bit gray, 24-bit RGB and 32-bit RGB.
 */
namespace TorreVio {
    public enum PixelFormat {
        Unknown, 
        Gray8, 
        RGB24, 
        RGB32
    }
}
