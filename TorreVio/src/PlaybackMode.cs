/*
 * Tells whether a stream group is playing live or recorded video; it is the type of
 * IStreamGroup.Mode.
 */
namespace TorreVio {
    public enum PlaybackMode {
        Live,
        Recorded
    }
}
