/*
 * Sends image requests with a caller-supplied request id and reports the outcomes through
 * ResultFrameReceived, whose handler receives that id, an error and a frame. It also exposes a
 * busy flag and a count of outstanding images.
 */
using System;
using System.Runtime.InteropServices;

namespace TorreVio {
    public interface IRequestor : IDisposable {
        event RequestResultFrameHandler ResultFrameReceived;
        bool IsBusy { [return: MarshalAs(UnmanagedType.U1)] get; }
        uint OutstandingImageCount { get; }

        void Query(uint requestId, RequestParams @params);
    }
}
