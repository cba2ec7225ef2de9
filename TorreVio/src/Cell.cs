/*
 * Wraps a native cell object behind ICell and releases it through the standard dispose pattern.
 * Both the public Dispose and the false branch of Dispose(bool) reach FinalizeGuiT_; the first
 * gets there through FinalizeInst.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Security;
using System.Runtime.ExceptionServices;

namespace TorreVio
{
    //-----------------------------------------------------------------------------
    // Cell class
    //-----------------------------------------------------------------------------
    internal partial class Cell : ICell, IDisposable
    {
        /// <summary>
        /// Raw pointer to the native implementation. The garbage collector neither tracks nor frees
        /// what it points to.
        /// </summary>
        private unsafe CellNativeImpl* m_pNativeImpl;

        //-----------------------------------------------------------------------
        // ICell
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
            // disposing is true when called from Dispose() and false on the finalizer path; both
            // branches end in FinalizeGuiT_.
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
            // Cleanup has run by this point, so the runtime is told not to call a finalizer for
            // this object.
            GC.SuppressFinalize(this);
        }
    }
}
