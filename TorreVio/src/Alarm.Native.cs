using System;

namespace TorreVio
{
    /// <summary>
    /// Posts an alarm's change with a weak reference on the control center.
    /// </summary>
    internal delegate void AlarmCb(WeakReference pAcc);

    internal partial class Alarm
    {
        public Alarm(Nvr pNvr, Galrarel.IAlarm pNative, GalrarelControlCenter pAcc)
        {
            m_pNvr = pNvr;
            m_pwAcc = new WeakReference(pAcc);
            m_pCbProxy = new AlarmCbProxy(this);
            unsafe
            {
                m_pNativeImpl = NativeImpl.Create<AlarmNativeImpl>(pNative);
            }
            pNative.AddCallback(m_pCbProxy);
        }

        public virtual unsafe bool Enable
        {
            get { return m_pNativeImpl->Alarm.Enable; }
            set { m_pNativeImpl->Alarm.Enable = value; }
        }

        /// <summary>
        /// Leaves the native alarm's callbacks and frees the native half.
        /// </summary>
        private unsafe void DisposeUnmanaged()
        {
            if (m_pNativeImpl != null)
            {
                m_pNativeImpl->Alarm.RemoveCallback(m_pCbProxy);
                NativeImpl.Delete(ref m_pNativeImpl);
            }
        }
    }
}
