/*
 * Controls how a disposable video stream is shown. It covers enabling the stream, choosing the
 * part of the source image to display in integer or float form, moving and zooming at a point,
 * overlays, audio in and out, and adjusting playback start and end times. Source dimensions,
 * rotation and the display target rectangle are read-only. Events signal changed image bounds and
 * newly available audio in either direction. Boolean members cross the native boundary as one-byte
 * values.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Media.Media3D;

namespace TorreVio {
    // ReSharper disable once InconsistentNaming
    public interface IStream : IDisposable {
        event VoidHandler ImageBoundChanged;
        event VoidHandler AudioAvailable;
        event VoidHandler AudioOutAvailable;

        bool Enable { [return: MarshalAs(UnmanagedType.U1)] get; [param: MarshalAs(UnmanagedType.U1)] set; }
        Rectangle SourceImageDimensions { get; }

        /// <summary>
        /// Uses the WPF Media3D Point3D type, so the position has x, y and z components.
        /// </summary>
        Point3D WarpedImagePosition { get; set; }
        Rectangle DisplayedSourceRect { get; set; }
        RectangleF DisplayedSourceRectF { get; set; }
        ImageRotation RotationOfImage { get; }
        Overlay Overlays { get; set; }
        Rectangle DisplayTargetRect { get; }
        bool AudioPresent { [return: MarshalAs(UnmanagedType.U1)] get; }
        bool EnableAudio { [return: MarshalAs(UnmanagedType.U1)] get; [param: MarshalAs(UnmanagedType.U1)] set; }
        bool AudioOutPresent { [return: MarshalAs(UnmanagedType.U1)] get; }

        bool EnableAudioOut { [return: MarshalAs(UnmanagedType.U1)] get; [param: MarshalAs(UnmanagedType.U1)] set; }

        bool IsSourceImageWarped { [return: MarshalAs(UnmanagedType.U1)] get; }

        void Move(PointF relativePoint);
        void ZoomIn(PointF relativePoint, float delta);
        void ZoomOut(PointF relativePoint, float delta);
        /// <summary>
        /// Both adjust methods return a one-byte marshaled success flag and pass the adjusted time
        /// back through an out parameter.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)] bool AdjustPlaybackStartTime(DateTime startTime, out DateTime adjustedStartTime);
        [return: MarshalAs(UnmanagedType.U1)] bool AdjustPlaybackEndTime(DateTime endTime, out DateTime adjustedEndTime);
    }
}
