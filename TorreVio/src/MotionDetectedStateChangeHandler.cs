using System.Runtime.InteropServices;

namespace TorreVio {
    // ReSharper disable once InconsistentNaming
    public delegate void MotionDetectedStateChangeHandler(string nvrUuid, string deviceId,
        [MarshalAs(UnmanagedType.U1)] bool bIsMotionDetected);
}
