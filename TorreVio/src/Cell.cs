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
    /*lang partial*/
    internal /*internal interface*/ partial class Cell : ICell, IDisposable
    {
        private unsafe CellNativeImpl* m_pNativeImpl;

        //-----------------------------------------------------------------------
        // ICell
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
            // A_0 is true when called from Dispose() and false on the finalizer path; both
            // branches end in FinalizeGuiT_.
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
            // Stops the finalizer from running the same cleanup a second time.
            GC.SuppressFinalize(this);
        }
    }
}
