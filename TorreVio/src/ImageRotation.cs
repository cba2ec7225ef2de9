/*
 * Lists image rotations in clockwise 90 degree steps, starting from no rotation.
 */
namespace TorreVio {
    // ReSharper disable once InconsistentNaming
    public enum ImageRotation {
        ImageRotation_None,
        ImageRotation_CW90,
        ImageRotation_CW180,
        ImageRotation_CW270
    }
}
