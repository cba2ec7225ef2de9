/*
 * Drives playback for a group of streams in Live or Recorded mode. It supports play and pause,
 * single steps forward or back, speed and repeat, and seeking by time, either plainly or within
 * explicit minimum and maximum bounds. The current bounds are read back through out parameters.
 * FocusedStream can only be set, and InfoChanged and TimeChanged report changes.
 */
using System;
using System.Runtime.InteropServices;

namespace TorreVio {
    // ReSharper disable once InconsistentNaming
    public interface IStreamGroup : IDisposable {
        event VoidHandler InfoChanged;
        event VoidHandler TimeChanged;
        IStream FocusedStream { set; }
        PlaybackMode Mode { get; }

        bool Repeat { [return: MarshalAs(UnmanagedType.U1)] get; [param: MarshalAs(UnmanagedType.U1)] set; }

        void Play();
        void Pause();
        bool IsPaused { [return: MarshalAs(UnmanagedType.U1)] get; }
        void Step([MarshalAs(UnmanagedType.U1)] bool bFwd);
        double Speed { get; set; }
        MidalinError SetCurrentPosition(DateTime dateTime);
        MidalinError SetCurrentPositionWithBounds(DateTime minTime, DateTime maxTime, DateTime currentTime);
        void GetCurrentTimeBounds(out DateTime minTime, out DateTime maxTime);
        DateTime CurrentPosition { get; }
    }
}
