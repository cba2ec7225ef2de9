/*
 * Actions on a PTZ pattern: start recording it, stop recording it, or run it.
 */
namespace TorreVio {
    public enum PtzPatternAction {
        StartRecord,
        StopRecord,
        Run
    }
}
