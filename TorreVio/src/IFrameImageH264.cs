/*
 * Adds an H.264 coding dependency and the SPS and PPS parameter sets to an image frame.
 */
namespace TorreVio {
    public interface IFrameImageH264 : IFrameImage {
        CodingDependency FrameCodingDependency { get; }
        byte[] Sps { get; }
        byte[] Pps { get; }
    }
}
