using System.Runtime.InteropServices;

namespace TorreVio {
    // ReSharper disable once InconsistentNaming
    public delegate void ManualRecordErrorHandler(string nvrUuid, string deviceId,
        [MarshalAs(UnmanagedType.U1)] bool bIsManuallyRecording, MidalinError error);
}
