/*
 * Reason a server rebooted: unknown, or after an upgrade finished.
 */
namespace TorreVio {
    public enum RebootReason {
        Unknown = 0,
        UpgradeDone = 1
    }
}
