namespace TorreVio {
    /// <summary>
    /// What an H.264 frame needs from the frames around it before it can be decoded.
    /// </summary>
    public enum CodingDependency {
        CodingDependency_toEncoding,
        CodingDependency_onPrecedingFrame,
        CodingDependency_onFollowingFrame,
        CodingDependency_nonReference
    }
}
