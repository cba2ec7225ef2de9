namespace TorreVio {
    /// <summary>
    /// Raised when a backup's progress changes; read the backup for where it stands.
    /// </summary>
    public delegate void BackupProgressChange();
}
