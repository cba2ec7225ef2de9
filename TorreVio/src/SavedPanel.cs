/*
 * Wraps a native saved-panel object behind ISavedPanel and releases it through the standard
 * dispose pattern. Whichever way Dispose(bool) is called, the work ends in FinalizeGuiT_.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;
using System.Windows.Forms;
using System.Runtime.ExceptionServices;

namespace TorreVio
{
    //-----------------------------------------------------------------------------
    // SavedPanel class
    //-----------------------------------------------------------------------------
    internal partial class SavedPanel : ISavedPanel, IDisposable
    {
        /// <summary>
        /// Raw pointer to the native implementation, which the garbage collector does not track.
        /// </summary>
        private unsafe SavedPanelNativeImpl* m_pNativeImpl;

        //-----------------------------------------------------------------------
        // Constructor & destructor
        //-----------------------------------------------------------------------

        unsafe private void FinalizeInst()
        {
            FinalizeGuiT_();
        }

        //-----------------------------------------------------------------------
        // IDisposable
        //-----------------------------------------------------------------------

        // See .NET Framework dispose pattern:
        // http://msdn.microsoft.com/en-us/library/b1yfkh5e(VS.80).aspx#Y1128

        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // True comes from the public Dispose and goes through FinalizeInst. False calls
            // FinalizeGuiT_ directly.
            if (disposing)
                FinalizeInst();
            else
            {
                FinalizeGuiT_();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            // Tells the runtime not to finalize this object, since its cleanup has already run.
            GC.SuppressFinalize(this);
        }
    }
}
