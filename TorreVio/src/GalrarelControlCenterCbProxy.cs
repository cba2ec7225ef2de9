/*
 * Relays client callbacks to a control center held only through a weak reference, so this callback
 * object does not keep that control center alive. Each handler reads the reference target at call
 * time and forwards the event with its arguments unchanged, or drops it if the target has been
 * collected. Disposal releases nothing and only suppresses finalization.
 */
using System;
using System.Runtime.InteropServices.ComTypes;
using System.Diagnostics.CodeAnalysis;

namespace TorreVio
{
    internal class GalrarelControlCenterCbProxy : IDisposable, Galrarel.IClientCallback
    {
        WeakReference m_parent;

        public GalrarelControlCenterCbProxy(GalrarelControlCenter pParent)
        {
            m_parent = new WeakReference(pParent);
        }

        public void HandleNvrListAddEvent(string nvrUuid)
        {
            // Taking the target into a local once means the null check and the call use the same
            // object, even if collection happens between them.
            GalrarelControlCenter galrarelControlCenter = m_parent.Target as GalrarelControlCenter;
            if (galrarelControlCenter != null)
            {
                galrarelControlCenter.HandleNvrListAddEvent(nvrUuid);
            }
        }

        public void HandleFileArchiveListAddEvent(string nvrUuid, string dataStoreUuid)
        {
            GalrarelControlCenter galrarelControlCenter = m_parent.Target as GalrarelControlCenter;
            if (galrarelControlCenter != null)
            {
                galrarelControlCenter.HandleFileArchiveListAddEvent(nvrUuid, dataStoreUuid);
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
        }
    }
}
