/*
 * Orders image quality levels from Max, which is zero, down to Low.
 */
namespace TorreVio {
    public enum ImageQuality {
        Max,
        High,
        Medium,
        Low
    }
}
