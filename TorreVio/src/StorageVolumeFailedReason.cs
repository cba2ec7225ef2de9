/*
 * Reason a storage volume failed: missing, an I/O error, a file system problem, or a conflict.
 */
namespace TorreVio {
    public enum StorageVolumeFailedReason {
        Missing,
        IoError,
        FileSystem,
        Conflicting
    }
}
