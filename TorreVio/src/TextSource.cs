/*
 * Wraps a native text source behind ITextSource and passes its change notifications on to
 * InfoChanged subscribers. A native callback arrives at TextSourceCbProxy, which holds its
 * TextSource only through a weak reference. The proxy forwards to HandleInfoChangedEvent, which
 * queues RaiseInfoChangedTextSourceGuiT_ on Invoker. That queued call finally raises the event.
 * Both classes use the dispose pattern, and the proxy's cleanup methods do nothing.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Security;
using System.Reflection;
using System.Windows.Forms;
using System.Runtime.ExceptionServices;

namespace TorreVio
{
    //-----------------------------------------------------------------------------
    // TextSourceCbProxy class
    //-----------------------------------------------------------------------------
    internal class TextSourceCbProxy
        : IDisposable, Galrarel.ITextSourceCallback
    {
        /// <summary>
        /// Weak link to the owning TextSource. Because the reference is weak, a registered proxy
        /// does not prevent the source from being collected.
        /// </summary>
        private System.WeakReference m_parent;

        //-----------------------------------------------------------------------
        // Constructor & destructor
        //-----------------------------------------------------------------------

        public TextSourceCbProxy(TextSource pParent)
        {
            // A weak reference lets the parent be collected even while the proxy is still
            // reachable from a callback registration.
            m_parent = new System.WeakReference(pParent);
        }

        /// <summary>
        /// Empty, so Dispose(true) on the proxy has no effect beyond suppressing finalization.
        /// </summary>
        unsafe private void FinalizeInst()
        {
        }

        /// <summary>
        /// Empty as well, so the false branch of Dispose(bool) does nothing either.
        /// </summary>
        private void FinalizeGuiT_()
        {
        }


        //-----------------------------------------------------------------------
        // Galrarel.ITextSourceCallback
        //-----------------------------------------------------------------------

        public void HandleTextSourceInfoChange()
        {
            // Target becomes null after the parent is collected. A callback arriving after that
            // point is ignored and not forwarded.
            var parent = m_parent.Target as TextSource;
            if (parent != null)
            {
                parent.HandleInfoChangedEvent();
            }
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
                FinalizeInst();
            else
            {
                FinalizeGuiT_();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

    //-----------------------------------------------------------------------------
    // TextSource class
    //-----------------------------------------------------------------------------
    internal partial class TextSource : ITextSource, IDisposable
    {
        /// <summary>
        /// Subscriber list for InfoChanged, null when there are none. It is only written by the
        /// synchronized add and remove accessors.
        /// </summary>
        private VoidHandler m_infoChanged;
        private TextSourceCbProxy m_pCbProxy;
        private unsafe TextSourceNativeImpl* m_pNativeImpl;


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
            // Synchronized locks on this instance, so concurrent add and remove calls cannot lose
            // each other's updates.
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
            // The local copy keeps the null check and the call working on the same delegate even
            // if another thread removes a handler in between.
            VoidHandler temp = m_infoChanged;
            if (temp != null)
            {
                temp();
            }
        }

        public void HandleInfoChangedEvent()
        {
            // Queues the raise on Invoker and returns at once; the calling thread never waits for
            // subscribers.
            Invoker.BeginInvoke(new MethodInvoker(RaiseInfoChangedTextSourceGuiT_));
        }
        private void RaiseInfoChangedTextSourceGuiT_()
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
            // True comes from the public Dispose and goes through FinalizeInst, which calls
            // FinalizeGuiT_. False calls FinalizeGuiT_ directly.
            if (disposing)
                FinalizeInst();
            else
            {
                FinalizeGuiT_();
            }
        }

        public void Dispose()
        {
            // Cleanup has already run, so the runtime is told not to finalize this object.
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
