using System;

namespace TorreVio {
    /// <summary>
    /// Flag set describing what a backup is doing.
    /// </summary>
    [Flags]
    public enum BackupStateFlags {
        BackupStateFlag_isExtending  = 1 << 0,
        BackupStateFlag_isProcessing = 1 << 1,
        BackupStateFlag_isStopping   = 1 << 2,
        BackupStateFlag_isAutomatic  = 1 << 3,
        BackupStateFlag_isCancelled  = 1 << 4
    }
}
