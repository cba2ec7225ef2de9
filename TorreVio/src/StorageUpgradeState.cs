/*
 * Outcome of a storage upgrade: success is zero and error is one.
 */
namespace TorreVio {
    public enum StorageUpgradeState {
        storageUpgradeSuccess,
        storageUpgradeError
    }
}
