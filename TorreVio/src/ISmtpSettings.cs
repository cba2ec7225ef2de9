/*
 * Exposes read-only mail server settings: server address and port, timeout, sender address and
 * name, credentials, and flags saying whether authentication and SSL are used. The flags are
 * marshaled as one-byte values.
 */
using System.Runtime.InteropServices;

namespace TorreVio {
    // ReSharper disable once InconsistentNaming
    public interface ISmtpSettings {
        string ServerAddress { get; }
        string Username { get; }
        string Password { get; }
        string SenderAddress { get; }
        string SenderName { get; }
        uint TimeoutPeriod { get; }
        uint ServerPort { get; }
        bool NeedsAuthentication { [return: MarshalAs(UnmanagedType.U1)] get; }
        bool UsesSSL { [return: MarshalAs(UnmanagedType.U1)] get; }
    }
}
