using System;

namespace TorreVio {
    /// <summary>
    /// Writes a camera's recorded clip to a file; Start begins, ProgressChanged reports, and Stop
    /// ends it early.
    /// </summary>
    public interface IExport : IDisposable {
        event ExportProgressHandler ProgressChanged;
        ExportState State { get; }
        MidalinError Start();
        MidalinError Stop();
    }
}
