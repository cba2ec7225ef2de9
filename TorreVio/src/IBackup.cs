using System;

namespace TorreVio {
    // ReSharper disable once InconsistentNaming
    public interface IBackup : IDisposable {
        /// <summary>
        /// Raised as the backup moves on.
        /// </summary>
        event BackupProgressChange ProgressChanged;
    }
}
