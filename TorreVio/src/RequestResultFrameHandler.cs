/*
 * Delivers a requested frame or an error, tagged with the request id that was passed to
 * IRequestor.Query.
 */
namespace TorreVio {
    public delegate void RequestResultFrameHandler(uint requestId, MidalinError error, IFrame frame);
}
