/*
 * Outcome of a storage recovery: success is zero and error is one.
 */
namespace TorreVio {
    public enum StorageRecoveryState {
        storageRecoverySuccess,
        storageRecoveryError
    }
}
