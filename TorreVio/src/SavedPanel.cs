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
    internal /*internal interface*/ partial class SavedPanel : ISavedPanel, IDisposable
    {
        private unsafe SavedPanelNativeImpl* m_pNativeImpl;

        //-----------------------------------------------------------------------
        // Constructor & destructor
        //-----------------------------------------------------------------------

        /*lang explicit*/
        unsafe private void FinalizeInst()
        {
            FinalizeGuiT_();
        }

        //-----------------------------------------------------------------------
        // IDisposable
        //-----------------------------------------------------------------------

        // See .NET Framework dispose pattern:
        // http://msdn.microsoft.com/en-us/library/b1yfkh5e(VS.80).aspx#Y1128

        /*lang*/
        [HandleProcessCorruptedStateExceptions]
        protected virtual void /*uni dispose*/ Dispose([MarshalAs(UnmanagedType.U1)] bool /*uni dispose*/ A_0 /*uni dispose*/)
        {
            // True from Dispose(), false from the finalizer; either way only FinalizeGuiT_ does
            // the work.
            if (A_0) /*uni dispose*/
                FinalizeInst();
            else /*uni dispose*/
            {
                FinalizeGuiT_(); /*uni finalizer*/
            }
        }

        /*lang*/
        public void Dispose()
        {
            Dispose(true);
            // Dispose(true) has already cleaned up, so the finalizer must not run it again.
            GC.SuppressFinalize(this);
        }
    }
}
