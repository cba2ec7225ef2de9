using System.Runtime.InteropServices;

namespace TorreVio {
    // ReSharper disable once InconsistentNaming
    public delegate void ManualRecordStateChangeHandler(string nvrUuid, string deviceId,
        [MarshalAs(UnmanagedType.U1)] bool bIsManuallyRecording);
}
