/*
 * Extends a stream so that frames can be pulled from code. Callers set the output frame type,
 * size, encode quality, and flags for queueing, pass-through, aspect ratio correction and
 * post-coding processing. Frames are then fetched synchronously with a timeout through GetFrame,
 * or asynchronously.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace TorreVio {
    // ReSharper disable once InconsistentNaming
    public interface IStreamCallback : IStream {
        bool QueueingEnabled { [return: MarshalAs(UnmanagedType.U1)] get; [param: MarshalAs(UnmanagedType.U1)] set; }

        bool StreamPassThroughModeEnabled { [return: MarshalAs(UnmanagedType.U1)] get; [param: MarshalAs(UnmanagedType.U1)] set; }

        MediaCoding StreamFrameType { get; set; }
        Size OutputSize { get; set; }

        bool AspectRatioCorrectionEnabled { [return: MarshalAs(UnmanagedType.U1)] get; [param: MarshalAs(UnmanagedType.U1)] set; }

        float EncodeQuality { get; set; }

        bool PostCodingProcessingEnabled { [return: MarshalAs(UnmanagedType.U1)] get; [param: MarshalAs(UnmanagedType.U1)] set; }

        IFrame GetFrame(TimeSpan timeout);
        /// <summary>
        /// Follows the Begin/End asynchronous pattern: the IAsyncResult returned here is passed to
        /// EndGetFrame to get the frame, or to CancelGetFrame to abandon the request.
        /// </summary>
        IAsyncResult BeginGetFrame(TimeSpan timeout, AsyncCallback asyncCallback, object asyncState);
        IFrame EndGetFrame(IAsyncResult asyncResult);

        [return: MarshalAs(UnmanagedType.U1)] bool CancelGetFrame(IAsyncResult asyncResult);
    }
}
