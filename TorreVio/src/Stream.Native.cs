/*
 * Managed wrappers over the native stream, stream group and export objects. Each constructor
 * stores the native object in a holder made by NativeImpl.Create and registers a callback proxy
 * that points back at the wrapper. Members then forward through that holder, with Helper
 * converting geometry, enums and error codes. Disposal undoes the setup: it first detaches the
 * proxy from the native callback and then deletes the holder, and it does nothing while the holder
 * is null. StreamWindow adds a setter that hands the native stream a Windows Forms control.
 */
using System;
using System.Drawing;
using System.Windows.Media.Media3D;
using Owl;

namespace TorreVio
{
    internal abstract partial class Stream
    {
        /// <summary>
        /// SetupPrivateImpl_ runs last and is virtual, so an override such as StreamWindow's is
        /// called from this base constructor before the derived constructor body runs.
        /// </summary>
        protected unsafe Stream(Galrarel.NativeStream pNative)
        {
            m_pNativeFactory = new Factory(pNative);
            m_pCbProxy = new StreamCbProxy(this);
            m_pNativeImpl = NativeImpl.Create<StreamNativeImpl>(pNative);
            pNative.SetCallback(m_pCbProxy);
            SetupPrivateImpl_(pNative);
        }

        /// <summary>
        /// Every member below goes through this property, which reads the native stream out of the
        /// unmanaged holder on each access.
        /// </summary>
        internal unsafe Galrarel.NativeStream Native => m_pNativeImpl->Stream;

        public virtual bool Enable
        {
            get { return Native.Enable; }
            set { Native.Enable = value; }
        }

        /// <summary>
        /// The origin is always (0,0) and only the size comes from the native image size, so
        /// 1920x1080 gives X 0, Y 0, Width 1920, Height 1080.
        /// </summary>
        public virtual Rectangle SourceImageDimensions => new Rectangle(Point.Empty, Native.ImageSize);

        /// <summary>
        /// Native pan, tilt and zoom map to X, Y and Z of the Point3D, and the setter maps them
        /// back through Helper.Convert.
        /// </summary>
        public virtual unsafe Point3D WarpedImagePosition
        {
            get
            {
                Galrarel.AbsolutePtz_t position = Native.WarpedPosition;
                return new Point3D(position.pan, position.tilt, position.zoom);
            }
            set
            {
                Galrarel.AbsolutePtz_t position;
                // The struct starts unassigned and Helper.Convert fills it through its address.
                // The returned pointer is dereferenced so the struct goes to the native property
                // by value.
                Native.WarpedPosition = *Helper.Convert(&position, value);
            }
        }

        /// <summary>
        /// The native side stores edges, so left 100, top 50, right 740, bottom 530 becomes X 100,
        /// Y 50, Width 640, Height 480.
        /// </summary>
        public virtual unsafe Rectangle DisplayedSourceRect
        {
            get
            {
                Galrarel.GraphicRect_t rect = Native.DisplayedPixelRect;
                return Rectangle.FromLTRB(rect.left, rect.top, rect.right, rect.bottom);
            }
            set
            {
                Galrarel.GraphicRect_t rect;
                Native.DisplayedPixelRect = *Helper.Convert(&rect, value);
            }
        }

        /// <summary>
        /// This is the same kind of region as DisplayedSourceRect, but with float edges read from
        /// DisplayedRect instead of DisplayedPixelRect.
        /// </summary>
        public virtual unsafe RectangleF DisplayedSourceRectF
        {
            get
            {
                Galrarel.RelativeGraphicRect_t rect = Native.DisplayedRect;
                return RectangleF.FromLTRB(rect.left, rect.top, rect.right, rect.bottom);
            }
            set
            {
                Galrarel.RelativeGraphicRect_t rect;
                Native.DisplayedRect = *Helper.Convert(&rect, value);
            }
        }

        public virtual ImageRotation RotationOfImage => Helper.ToImageRotation(Native.Rotation);

        public virtual Overlay Overlays
        {
            get { return Helper.ConvertOverlay(Native.Overlays); }
            set { Native.Overlays = Helper.ConvertOverlay(value); }
        }

        /// <summary>
        /// Read-only. It is converted from edges the same way as DisplayedSourceRect.
        /// </summary>
        public virtual Rectangle DisplayTargetRect
        {
            get
            {
                Galrarel.GraphicRect_t rect = Native.TargetRect;
                return Rectangle.FromLTRB(rect.left, rect.top, rect.right, rect.bottom);
            }
        }

        public virtual bool AudioPresent => Native.AudioPresent;

        public virtual bool EnableAudio
        {
            get { return Native.EnableAudio; }
            set { Native.EnableAudio = value; }
        }

        public virtual bool AudioOutPresent => Native.AudioOutPresent;

        public virtual bool EnableAudioOut
        {
            get { return Native.EnableAudioOut; }
            set { Native.EnableAudioOut = value; }
        }

        public virtual bool IsSourceImageWarped => Native.IsWarped;

        /// <summary>
        /// The point is passed unchanged to the native Move as separate X and Y.
        /// </summary>
        public virtual void Move(PointF relativePoint)
        {
            Native.Move(relativePoint.X, relativePoint.Y);
        }

        /// <summary>
        /// A delta of 1 shows half as much of the image; ZoomOut undoes the same ZoomIn.
        /// </summary>
        public virtual void ZoomIn(PointF relativePoint, float delta)
        {
            // The native factor is 1 + delta, so a delta of 0.25 gives 1.25.
            Native.Zoom(relativePoint.X, relativePoint.Y, 1f + delta);
        }

        public virtual void ZoomOut(PointF relativePoint, float delta)
        {
            // This is the reciprocal of ZoomIn's factor: a delta of 0.25 gives 1 / 1.25 = 0.8, and
            // 1.25 × 0.8 = 1.
            Native.Zoom(relativePoint.X, relativePoint.Y, 1f / (1f + delta));
        }

        /// <summary>
        /// Both Adjust methods return the native success flag and pass the native adjusted time
        /// straight out.
        /// </summary>
        public virtual bool AdjustPlaybackStartTime(DateTime startTime, out DateTime adjustedStartTime)
        {
            return Native.AdjustStart(startTime, out adjustedStartTime);
        }

        public virtual bool AdjustPlaybackEndTime(DateTime endTime, out DateTime adjustedEndTime)
        {
            return Native.AdjustEnd(endTime, out adjustedEndTime);
        }

        private unsafe void DisposeUnmanaged()
        {
            if (m_pNativeImpl != null)
            {
                m_pNativeImpl->Stream.SetCallback(null);
                NativeImpl.Delete(ref m_pNativeImpl);
            }
        }
    }

    /// <summary>
    /// A stream that the native renderer draws into a Windows Forms control.
    /// </summary>
    internal class StreamWindow : Stream, IStreamWindow
    {
        /// <summary>
        /// Set from the base constructor through SetupPrivateImpl_, and it holds the same native
        /// stream as Native.
        /// </summary>
        private Galrarel.NativeStream m_pWindow;

        public StreamWindow(Galrarel.NativeStream pNative)
            : base(pNative)
        {
        }

        protected override void SetupPrivateImpl_(Galrarel.NativeStream pStream)
        {
            m_pWindow = pStream;
        }

        /// <summary>
        /// Write-only. Assigning a control hands it to the native stream.
        /// </summary>
        public virtual System.Windows.Forms.Control StreamControl
        {
            set { m_pWindow.Control = value; }
        }
    }

    internal partial class StreamGroup
    {
        /// <summary>
        /// Same setup order as Stream, minus the SetupPrivateImpl_ step.
        /// </summary>
        public unsafe StreamGroup(Galrarel.IStreamGroup pNative)
        {
            m_pNativeFactory = new Factory(pNative);
            m_pCbProxy = new StreamGroupCbProxy(this);
            m_pNativeImpl = NativeImpl.Create<StreamGroupNativeImpl>(pNative);
            pNative.SetCallback(m_pCbProxy);
        }

        internal unsafe Galrarel.IStreamGroup Native => m_pNativeImpl->StreamGroup;

        public virtual IStream FocusedStream
        {
            // Null, or any IStream that is not this assembly's Stream, sets the native focus to
            // null, because the as-cast yields null and ?. passes it on.
            set { Native.FocusedStream = (value as Stream)?.Native; }
        }

        public virtual PlaybackMode Mode => Helper.ToPlaybackMode(Native.Mode);

        public virtual bool Repeat
        {
            get { return Native.Repeat; }
            set { Native.Repeat = value; }
        }

        public virtual void Play()
        {
            Native.Play();
        }

        public virtual void Pause()
        {
            Native.Pause();
        }

        public virtual bool IsPaused => Native.IsPaused;

        public virtual void Step(bool bFwd)
        {
            Native.Step(bFwd);
        }

        public virtual double Speed
        {
            get { return Native.Speed; }
            set { Native.Speed = value; }
        }

        /// <summary>
        /// Native result codes become MidalinError through Helper.ToMidalinError, as in the bounded
        /// variant below.
        /// </summary>
        public virtual MidalinError SetCurrentPosition(DateTime dateTime)
        {
            return Helper.ToMidalinError(Native.SetCurrentPosition(dateTime));
        }

        /// <summary>
        /// Sets the bounds and the current position in one native call. SdkExample passes its start
        /// time as both minTime and currentTime.
        /// </summary>
        public virtual MidalinError SetCurrentPositionWithBounds(DateTime minTime, DateTime maxTime, DateTime currentTime)
        {
            return Helper.ToMidalinError(Native.SetCurrentPositionWithBounds(minTime, maxTime, currentTime));
        }

        public virtual void GetCurrentTimeBounds(out DateTime minTime, out DateTime maxTime)
        {
            Native.GetCurrentTimeBounds(out minTime, out maxTime);
        }

        public virtual DateTime CurrentPosition => Native.CurrentPosition;

        private unsafe void DisposeUnmanaged()
        {
            if (m_pNativeImpl != null)
            {
                m_pNativeImpl->StreamGroup.SetCallback(null);
                NativeImpl.Delete(ref m_pNativeImpl);
            }
        }
    }

    internal partial class Export
    {
        /// <summary>
        /// Unlike Stream and StreamGroup, this creates no Factory. The native callback is still set
        /// last.
        /// </summary>
        public unsafe Export(Galrarel.IExport pNative)
        {
            m_pCbProxy = new ExportCbProxy(this);
            m_pNativeImpl = NativeImpl.Create<ExportNativeImpl>(pNative);
            pNative.SetCallback(m_pCbProxy);
        }

        public virtual unsafe ExportState State => Helper.ToExportState(m_pNativeImpl->Export.State);

        public virtual unsafe MidalinError Start()
        {
            return Helper.ToMidalinError(m_pNativeImpl->Export.Start());
        }

        public virtual unsafe MidalinError Stop()
        {
            return Helper.ToMidalinError(m_pNativeImpl->Export.Stop());
        }

        protected virtual void raise_ProgressChanged(ExportState state, ExportProgress progress)
        {
            // The delegate is copied to a local before the null check, so a handler removed on
            // another thread between the check and the call cannot cause a null invocation.
            ExportProgressHandler progressChanged = m_progressChanged;
            if (progressChanged != null)
            {
                progressChanged(state, progress);
            }
        }

        /// <summary>
        /// Only percent is carried from the native progress struct into the managed ExportProgress.
        /// </summary>
        private static unsafe ExportProgress Convert(Galrarel.IExport.ExportProgress_t* progress)
        {
            return new ExportProgress { percent = progress->percent };
        }

        /// <summary>
        /// Leaves the native export's callback and releases it, which ends it if it still runs.
        /// </summary>
        private unsafe void DisposeUnmanaged()
        {
            if (m_pNativeImpl != null)
            {
                Galrarel.IExport export = m_pNativeImpl->Export;
                // The callback is cleared before Dispose, so the release runs with no proxy
                // attached.
                export.SetCallback(null);
                export.Dispose();
                NativeImpl.Delete(ref m_pNativeImpl);
            }
        }
    }
}
