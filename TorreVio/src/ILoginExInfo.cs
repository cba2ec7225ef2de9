namespace TorreVio {
    /// <summary>
    /// Login info provided during an Extended Login (see INvr.LoginExStart)
    /// </summary>
    public interface ILoginExInfo {
        /// <summary>
        /// Result of the first step; Nonce and AuthenticationTypes are then used to build the hash
        /// passed to LoginExEnd.
        /// </summary>
        LoginResult Result { get; }
        string Nonce { get; }
        AuthenticationType AuthenticationTypes { get; }
    }
}
