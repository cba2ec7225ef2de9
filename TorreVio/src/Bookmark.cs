/*
 * Wraps a native bookmark object behind IBookmark and passes its change notifications on to
 * InfoChanged subscribers. A change enters through HandleInfoChangedEvent, which queues
 * RaiseChangedBookmarkGuiT_ on Invoker; that method then raises the event. Disposing with true
 * runs FinalizeInst and then disposes the native factory. Disposing with false calls only
 * FinalizeGuiT_.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.Security;
using System.Runtime.ExceptionServices;
using System.Reflection;


namespace TorreVio
{
    //-----------------------------------------------------------------------------
    // Bookmark class
    //-----------------------------------------------------------------------------
    internal partial class Bookmark : IBookmark, IDisposable
    {
        /// <summary>
        /// Multicast list of InfoChanged subscribers, null when there are none. It is only written
        /// inside the synchronized add and remove accessors.
        /// </summary>
        private VoidHandler m_infoChanged;
        private readonly Owl.NativeFactory m_pNativeFactory;
        private BookmarkCbProxy m_pCbProxy;
        private unsafe BookmarkNativeImpl* m_pNativeImpl;


        //-----------------------------------------------------------------------
        // Constructor & destructor
        //-----------------------------------------------------------------------

        unsafe private void FinalizeInst()
        {
            FinalizeGuiT_();
        }


        //-----------------------------------------------------------------------
        // INotifyInfoChanged
        //-----------------------------------------------------------------------

        virtual public event VoidHandler InfoChanged
        {
            // Synchronized locks on this instance, so two threads adding or removing at once
            // cannot overwrite each other's read-modify-write of m_infoChanged; the remove
            // accessor is locked the same way.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                m_infoChanged = (VoidHandler)Delegate.Combine(m_infoChanged, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                m_infoChanged = (VoidHandler)Delegate.Remove(m_infoChanged, value);
            }
        }

        protected virtual void raise_InfoChanged()
        {
            // The local copy means a handler removed on another thread between the null check and
            // the call cannot turn the invocation into a null dereference.
            VoidHandler temp = m_infoChanged;
            if (temp != null)
            {
                temp();
            }
        }

        public void HandleInfoChangedEvent()
        {
            // BeginInvoke returns without waiting, so the caller never blocks on subscribers; they
            // run later, when Invoker dispatches the queued delegate.
            Invoker.BeginInvoke(new MethodInvoker(RaiseChangedBookmarkGuiT_));
        }
        private void RaiseChangedBookmarkGuiT_()
        {
            raise_InfoChanged();
        }


        //-----------------------------------------------------------------------
        // IDisposable
        //-----------------------------------------------------------------------

        // See .NET Framework dispose pattern:
        // http://msdn.microsoft.com/en-us/library/b1yfkh5e(VS.80).aspx#Y1128

        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                // The try/finally disposes the factory even if FinalizeInst throws.
                try
                {
                    FinalizeInst();
                }
                finally
                {
                    m_pNativeFactory.Dispose();
                }
            }
            else
            {
                // On this path only FinalizeGuiT_ runs, and m_pNativeFactory is left alone.
                FinalizeGuiT_();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            // Cleanup has already run, so the runtime is told not to call a finalizer for this
            // object.
            GC.SuppressFinalize(this);
        }
    }
}
