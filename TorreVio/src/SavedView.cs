/*
 * Wraps a native saved view behind ISavedView, exposing its layout and a set of saved panels keyed
 * by string id. Native change callbacks arrive at SavedViewCbProxy, which holds its SavedView only
 * weakly and forwards each callback to HandleInfoChangedEvent. That method first runs
 * UpdatePanelsAndLayouts_ on the calling thread and then queues the InfoChanged event on Invoker.
 * As a result, the refresh has finished before any subscriber is invoked. Both classes follow the
 * dispose pattern; the proxy's cleanup methods are empty.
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
    // SavedViewCbProxy class
    //-----------------------------------------------------------------------------
    internal class SavedViewCbProxy : IDisposable, Galrarel.ISavedViewCallback
    {
        /// <summary>
        /// Weak link to the owning SavedView. It lets the view be collected even while the proxy is
        /// still registered for callbacks.
        /// </summary>
        private System.WeakReference m_parent;

        //-----------------------------------------------------------------------
        // Constructor & destructor
        //-----------------------------------------------------------------------

        unsafe private void FinalizeInst()
        {
        }

        private void FinalizeGuiT_()
        {
        }

        public SavedViewCbProxy(SavedView pParent)
        {
            // Holding the parent weakly keeps the parent and the proxy from keeping each other
            // alive through a strong reference.
            m_parent = new System.WeakReference(pParent);
        }

        //-----------------------------------------------------------------------
        // Galrarel.ISavedViewCallback
        //-----------------------------------------------------------------------
        public void HandleSavedViewInfoChange()
        {
            // Target is null once the parent has been collected. In that case the callback is
            // silently dropped.
            var parent = m_parent.Target as SavedView;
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

        /// <summary>
        /// The proxy's FinalizeInst and FinalizeGuiT_ are both empty, so disposing it only
        /// suppresses finalization.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

    //-----------------------------------------------------------------------------
    // SavedView class
    //-----------------------------------------------------------------------------
    internal partial class SavedView : ISavedView, IDisposable
    {
        /// <summary>
        /// Multicast list of InfoChanged subscribers, null when none are attached. It is changed
        /// only under the synchronized accessors below.
        /// </summary>
        private VoidHandler m_infoChanged;
        private SavedViewCbProxy m_pCbProxy;
        private unsafe SavedViewNativeImpl* m_pNativeImpl;
        /// <summary>
        /// Returned as-is by the Layout property.
        /// </summary>
        private ILayout m_pLayout;
        /// <summary>
        /// Saved panels keyed by their id string; GetSavedPanelById reads from it and SavedPanels
        /// copies it.
        /// </summary>
        private Dictionary<string, ISavedPanel> m_savedPanelMap;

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
            // updates to m_infoChanged.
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
            // Reading into a local first guards against a concurrent remove emptying the list
            // between the check and the call.
            VoidHandler temp = m_infoChanged;
            if (temp != null)
            {
                temp();
            }
        }

        //-----------------------------------------------------------------------
        // ISavedView
        //-----------------------------------------------------------------------

        virtual public ILayout Layout
        {
            get
            {
                return m_pLayout;
            }
        }

        virtual public List<ISavedPanel> SavedPanels
        {
            get
            {
                // A new list is built on every read. Callers can change it without affecting
                // m_savedPanelMap, and later map changes do not show up in it.
                List<ISavedPanel> result = new List<ISavedPanel>();

                // The loop variable is typed SavedPanel, so each map value must be a SavedPanel
                // instance. Any other ISavedPanel implementation would throw InvalidCastException
                // here. The output order follows the dictionary's enumeration order.
                foreach (SavedPanel panel in m_savedPanelMap.Values)
                {
                    result.Add(panel);
                }

                return result;
            }
        }

        virtual public ISavedPanel GetSavedPanelById(string SavedPanelUuid)
        {
            ISavedPanel resultItf = null;
            // TryGetValue leaves resultItf null when the id is absent, so an unknown id returns
            // null instead of throwing. A null id, however, throws ArgumentNullException from the
            // dictionary.
            m_savedPanelMap.TryGetValue(SavedPanelUuid, out resultItf);
            return resultItf;
        }

        //-----------------------------------------------------------------------
        // Galrarel.ISavedViewCallback
        //-----------------------------------------------------------------------
        public void HandleInfoChangedEvent()
        {
            // Runs synchronously on the calling thread before the event is queued, so its work is
            // complete before subscribers see the notification.
            UpdatePanelsAndLayouts_();
            // BeginInvoke does not wait. Subscribers run later, when Invoker processes the queued
            // delegate.
            Invoker.BeginInvoke(new MethodInvoker(RaiseInfoChangedSavedViewGuiT_));
        }
        private void RaiseInfoChangedSavedViewGuiT_()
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
                FinalizeInst();
            else
            {
                // With disposing false only FinalizeGuiT_ runs. With true, FinalizeInst runs, and
                // it also calls FinalizeGuiT_.
                FinalizeGuiT_();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            // Cleanup is done, so the runtime is told to skip any finalizer for this object.
            GC.SuppressFinalize(this);
        }
    }
}
