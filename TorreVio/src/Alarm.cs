using System;

namespace TorreVio
{
    #region AlarmCbProxy
    /// <summary>Callback proxy for alarm updates</summary>
    internal class AlarmCbProxy : IDisposable, Galrarel.IAlarmCallback
    {
        #region Private Data
        /// <summary>Handle on parent alarm</summary>
        private WeakReference m_parent;
        #endregion

        /// <summary>Constructor</summary>
        /// <param name="pParent">The parent alarm</param>
        public AlarmCbProxy(Alarm pParent)
        {
            // The proxy holds its alarm only weakly, so callbacks routed through it do not keep
            // the alarm alive.
            m_parent = new WeakReference(pParent);
        }

        /// <summary>Called whenever the main program changes this alarm</summary>
        public void HandleAlarmInfoChange()
        {
            // Target is null once the alarm has been collected, and the notification is then
            // skipped.
            Alarm lAlarm = m_parent.Target as Alarm;
            if (lAlarm != null)
            {
                lAlarm.HandleInfoChangedEvent();
            }
        }

        /// <summary>Dispose of unmanaged resources</summary>
        /// <param name="pDisposing">True if we're disposing, else finalizing</param>
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose (bool pDisposing)
        {
            if (pDisposing) {
                // Dispose managed resources.
                //  (None.)
            }

            // Free unmanaged resources.
            //  (None.)
        }

        /// <summary>Standard method for dispose</summary>
        public void Dispose()
        {
            // Dispose
            Dispose (true);
            GC.SuppressFinalize (this);
        }
    }
    #endregion

    #region Alarm

    #region class Alarm
    /// <summary>
    /// Represents an alarm.
    /// </summary>
    internal partial class Alarm : IAlarm, IDisposable
    {
        #region public event
        // ===================================================================
        // -- Events --
        //                            Event
        // ===================================================================
        /// <summary>Called whenever the alarm changes in some way.</summary>
        /// <remarks>None</remarks>
        public virtual event VoidHandler InfoChanged;
        /// <summary>raises an InfoChanged event</summary>
        protected virtual void OnInfoChanged() { VoidHandler lHandler = InfoChanged; if (lHandler != null) lHandler(); }
        /// <summary>
        /// Handles InfoChangedEvents.
        /// </summary>
        public void HandleInfoChangedEvent()
        {
            // The single element matches the one WeakReference parameter of
            // RaiseInfoChangedAlarmGuiT_, so the queued call does not hold the target strongly.
            object[] lArgs = new object[] { m_pwAcc };

            // BeginInvoke queues the call and returns without waiting, so the event is raised
            // later rather than on the calling thread.
            Invoker.BeginInvoke(
                        new AlarmCb(RaiseInfoChangedAlarmGuiT_),
                        lArgs);
        }

        /// <summary>
        /// Raise alarm info changed event
        /// </summary>
        /// <param name="pAlarm">Weak reference to alarm.</param>
        private void RaiseInfoChangedAlarmGuiT_(WeakReference pAlarm)
        {
            // The event is raised only while the weakly held target is still alive and is a
            // GalrarelControlCenter; once it has been collected, the change is dropped without
            // notice.
            if (pAlarm.Target is GalrarelControlCenter)
            {
                OnInfoChanged();
            }
        }
        #endregion // public event
        #region Private Data
        private AlarmCbProxy m_pCbProxy;
        private unsafe AlarmNativeImpl* m_pNativeImpl;
        private WeakReference m_pwAcc;
        private Nvr m_pNvr;
        #endregion

        #region public method
        //#############################################################################
        #region Dispose
        /// <summary>
        /// Releases the resources when disposing explicitly.
        /// </summary>
        private void DisposeManaged()
        {
            // Both Dispose branches end in DisposeUnmanaged, so explicit disposal and finalization
            // free the same resources.
            DisposeUnmanaged();
        }

        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        /// <summary>
        /// Dispose method
        /// </summary>
        /// <param name="pDisposing">True if we're disposing, else finalizing</param>
        protected virtual void Dispose([System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)] bool pDisposing)
        {
            if (pDisposing)
            {
                DisposeManaged();
            }
            else
            {
                DisposeUnmanaged();
            }
        }

        /// <summary>
        /// Dispose method.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            // Cleanup has already run, so finalization would only repeat it.
            GC.SuppressFinalize(this);
        }
        #endregion
        #endregion

    }
    #endregion class Alarm
    #endregion Alarm
}
