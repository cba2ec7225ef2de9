using System;

namespace Owl
{
    using System.Runtime.ExceptionServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Holds a reference to a native mutex and clears it on disposal.
    /// </summary>
    internal partial class Aligned
        : IDisposable
    {
        unsafe
        boost.mutex pNative;

        unsafe
        private IAutoNativePtrDeleter* m_pDeleter;

        //Clears allocated data when disposed without explicit disposal
        private void ClearOnFinalize()
        {
            Clear();
        }

        //Private method that will clear allocated data
        private void _Clear()
        {
            Clear();
        }

        /// <summary>
        /// Disposing and finalizing both end in Clear, so the native reference is released on
        /// either path.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                _Clear();
            }
            else
            {
                ClearOnFinalize();
            }
        }

        // IDisposable implementation
        public void Dispose()
        {
            Dispose(true);
            // Finalization is suppressed only after Dispose(true) completes, so a throwing Clear
            // still leaves the finalizer as a fallback.
            GC.SuppressFinalize(this);
        }


        //Native object getter
        public unsafe boost.mutex GetRef() => pNative;
    }
}
