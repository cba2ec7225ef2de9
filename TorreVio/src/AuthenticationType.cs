using System;

namespace TorreVio {
    /// <summary>
    /// How the hash given to INvr.LoginExEnd is built; Sha256 is the lower-case hex SHA-256 of
    /// the nonce followed by the password.
    /// </summary>
    [Flags]
    public enum AuthenticationType {
        Sha256 = 1
    }
}
