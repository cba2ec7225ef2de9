/*
 * Connects native callbacks from the Galrarel layer to .NET events on streams, stream groups,
 * exports, backups, event streamers, queries and bookmarks. Each *CbProxy holds its owner only
 * through a WeakReference. A callback that arrives after the owner is collected is therefore
 * dropped, and the proxy never keeps the owner alive. Most proxies implement a Galrarel callback
 * interface and call the owner's Handle*Event method. That method queues a GuiT_ method through
 * Invoker.BeginInvoke, and the GuiT_ method calls raise_*, which invokes a snapshot of the
 * subscribers. Event accessors lock the instance, while raises read the delegate field without a
 * lock; Stream and StreamGroup also dispose a native factory.
 */
using System;
using System.Collections.Generic;
using TorreVio;
using Owl;
using Galrarel;
using System.Windows.Interop;
using System.Windows.Forms;
using System.Runtime.CompilerServices;

namespace TorreVio
{
    /// <summary>
    /// Receives Galrarel stream callbacks and forwards each one to the owning Stream. Once the
    /// Stream has been collected, every callback on this proxy does nothing.
    /// </summary>
    internal class StreamCbProxy : IDisposable, Galrarel.IStreamCallback
    {
        public StreamCbProxy(Stream pParent)
        {
            // The link is weak on purpose. A strong reference here would keep the Stream reachable
            // for as long as anything, native side included, still holds this proxy.
            m_parent = new WeakReference(pParent);
        }

        /// <summary>
        /// Empty, because the proxy owns no resources. Both cleanup hooks exist only to fill out
        /// the Dispose(bool) pattern.
        /// </summary>
        private void DisposeManaged()
        {
        }

        private void DisposeUnmanaged()
        {
        }

        public void HandleImageBoundChange()
        {
            // Target is read once into a local. Testing Target for null and then reading it again
            // could race with a collection, and the second read could return null.
            Stream parent = m_parent.Target as Stream;
            if (parent != null)
            {
                // This still runs on the thread the native callback came in on.
                // HandleImageBoundChangedEvent is what moves the raise onto the Invoker's thread.
                parent.HandleImageBoundChangedEvent();
            }
        }
        public void HandleStreamAudioAvailable()
        {
            Stream parent = m_parent.Target as Stream;
            if (parent != null)
            {
                // Same weak-lookup-then-forward step as above, for audio becoming available.
                parent.HandleAudioAvailableEvent();
            }
        }
        public void HandleStreamAudioOutAvailable()
        {
            Stream parent = m_parent.Target as Stream;
            if (parent != null)
            {
                // Same forwarding step, for outgoing audio.
                parent.HandleAudioOutAvailableEvent();
            }
        }
       
        /// <summary>
        /// Exactly one hook runs: DisposeManaged when called from Dispose(), DisposeUnmanaged
        /// otherwise. Unlike the owner classes, the managed path here does not also call
        /// DisposeUnmanaged.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                DisposeManaged();
            }
            else
            {
                DisposeUnmanaged();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            // Tells the GC to skip finalization of this object because cleanup has already run. It
            // has no effect if the type has no finalizer.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Assigned once in the constructor. Target returns null after the Stream is collected.
        /// </summary>
        protected WeakReference m_parent;
    }

    internal abstract partial class Stream : IStream
    {
        /// <summary>
        /// Backing delegates for the three events; null means no subscribers. They are written only
        /// inside the synchronized add and remove accessors.
        /// </summary>
        private VoidHandler m_imageBoundChanged;
        private VoidHandler m_audioAvailable;
        private VoidHandler m_audioOutAvailable;

        /// <summary>
        /// The managed path reuses the unmanaged cleanup, so both branches of Dispose(bool) end up
        /// running DisposeUnmanaged.
        /// </summary>
        private void DisposeManaged()
        {
            DisposeUnmanaged();
        }

        public virtual event VoidHandler ImageBoundChanged
        {
            // Synchronized takes the instance lock for the accessor, so concurrent adds and
            // removes can't overwrite each other's combined delegate. Delegate.Combine with a null
            // field returns the new handler, so the first subscriber needs no special case.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                m_imageBoundChanged = (VoidHandler)Delegate.Combine(m_imageBoundChanged, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                // Removing a handler that was never added leaves the list unchanged. Removing the
                // last handler makes Delegate.Remove return null, which restores the no-subscriber
                // state.
                m_imageBoundChanged = (VoidHandler)Delegate.Remove(m_imageBoundChanged, value);
            }
        }
        protected virtual void raise_ImageBoundChanged()
        {
            // The field is copied so that a remove on another thread between the null check and
            // the call can't turn it null. A handler removed after the copy may still be called
            // once.
            VoidHandler imageBoundChanged = m_imageBoundChanged;
            if (imageBoundChanged != null)
            {
                // Multicast invocation runs handlers synchronously in subscription order. An
                // exception in one handler skips the rest and propagates to the caller.
                imageBoundChanged();
            }
        }
        public virtual event VoidHandler AudioAvailable
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                m_audioAvailable = (VoidHandler)Delegate.Combine(m_audioAvailable, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                m_audioAvailable = (VoidHandler)Delegate.Remove(m_audioAvailable, value);
            }
        }
        protected virtual void raise_AudioAvailable()
        {
            // Same snapshot-then-invoke pattern as raise_ImageBoundChanged.
            VoidHandler audioAvailable = m_audioAvailable;
            if (audioAvailable != null)
            {
                audioAvailable();
            }
        }
        public virtual event VoidHandler AudioOutAvailable
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                m_audioOutAvailable = (VoidHandler)Delegate.Combine(m_audioOutAvailable, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                m_audioOutAvailable = (VoidHandler)Delegate.Remove(m_audioOutAvailable, value);
            }
        }
        protected virtual void raise_AudioOutAvailable()
        {
            // Same snapshot-then-invoke pattern for the outgoing-audio event.
            VoidHandler audioOutAvailable = m_audioOutAvailable;
            if (audioOutAvailable != null)
            {
                audioOutAvailable();
            }
        }

        /// <summary>
        /// Called by StreamCbProxy on the callback thread. BeginInvoke queues the raise and returns
        /// without waiting, so subscriber code never blocks the native caller.
        /// </summary>
        public void HandleImageBoundChangedEvent()
        {
            Invoker.BeginInvoke(new VoidHandler(RaiseImageBoundChangedEventGuiT_));
        }
        public void HandleAudioAvailableEvent()
        {
            Invoker.BeginInvoke(new VoidHandler(RaiseAudioAvailableEventGuiT_));
        }
        public void HandleAudioOutAvailableEvent()
        {
            Invoker.BeginInvoke(new VoidHandler(RaiseAudioOutAvailableEventGuiT_));
        }

        /// <summary>
        /// Target of the queued delegate, so it runs on the Invoker's thread rather than the
        /// callback thread.
        /// </summary>
        protected void RaiseImageBoundChangedEventGuiT_()
        {
            raise_ImageBoundChanged();
        }
        protected void RaiseAudioAvailableEventGuiT_()
        {
            raise_AudioAvailable();
        }
        protected void RaiseAudioOutAvailableEventGuiT_()
        {
            raise_AudioOutAvailable();
        }

        /// <summary>
        /// When disposing, DisposeManaged runs, which itself calls DisposeUnmanaged. The return
        /// then skips the trailing call, so unmanaged cleanup does not run twice. When not
        /// disposing, only DisposeUnmanaged runs and the factory is left untouched.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    DisposeManaged();
                    return;
                }
                finally
                {
                    // A finally block runs after the return and also when DisposeManaged throws,
                    // so the disposing path releases the factory in both cases.
                    m_pNativeFactory.Dispose();
                }
            }
            DisposeUnmanaged();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Readonly, so it can be set only during construction. It is released in the disposing
        /// branch of Dispose(bool).
        /// </summary>
        protected readonly Factory m_pNativeFactory;

        /// <summary>
        /// The proxy that native callbacks reach; it refers back to this Stream only weakly.
        /// </summary>
        protected StreamCbProxy m_pCbProxy;

        /// <summary>
        /// Each concrete stream implements this to set up its private implementation for the given
        /// native stream.
        /// </summary>
        protected abstract unsafe void SetupPrivateImpl_(Galrarel.NativeStream pStream);

        /// <summary>
        /// Raw unmanaged pointer, which the GC neither tracks nor moves.
        /// </summary>
        protected unsafe StreamNativeImpl* m_pNativeImpl;
    }

    /// <summary>
    /// Same weak forwarding as StreamCbProxy, for stream-group info and time changes.
    /// </summary>
    internal class StreamGroupCbProxy : IDisposable, Galrarel.IStreamGroupCallback
    {
        public StreamGroupCbProxy(StreamGroup pParent)
        {
            m_parent = new WeakReference(pParent);
        }

        private void DisposeManaged()
        {
        }

        private void DisposeUnmanaged()
        {
        }

        public void HandleStreamGroupInfoChange()
        {
            // Target is read once so the null check and the call use the same object.
            StreamGroup parent = m_parent.Target as StreamGroup;
            if (parent != null)
            {
                parent.HandleInfoChangedEvent();
            }
        }
        public void HandleStreamGroupTimeChange()
        {
            StreamGroup parent = m_parent.Target as StreamGroup;
            if (parent != null)
            {
                parent.HandleTimeChangedEvent();
            }
        }
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                DisposeManaged();
            }
            else
            {
                DisposeUnmanaged();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected WeakReference m_parent;
    }

    internal partial class StreamGroup : IStreamGroup
    {
        /// <summary>
        /// Backing delegates for InfoChanged and TimeChanged; null means nobody is subscribed.
        /// </summary>
        private VoidHandler m_infoChanged;
        private VoidHandler m_timeChanged;

        /// <summary>
        /// As in Stream, the managed path also runs the unmanaged cleanup.
        /// </summary>
        private void DisposeManaged()
        {
            DisposeUnmanaged();
        }

        public virtual event VoidHandler InfoChanged
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                // Instance-locked Combine, so concurrent subscriptions are not lost.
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
            // A local copy guards against a concurrent remove emptying the field after the null
            // check.
            VoidHandler infoChanged = m_infoChanged;
            if (infoChanged != null)
            {
                infoChanged();
            }
        }
        public virtual event VoidHandler TimeChanged
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                m_timeChanged = (VoidHandler)Delegate.Combine(m_timeChanged, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                m_timeChanged = (VoidHandler)Delegate.Remove(m_timeChanged, value);
            }
        }

        protected virtual void raise_TimeChanged()
        {
            // Same snapshot pattern; handlers run in subscription order on the calling thread.
            VoidHandler timeChanged = m_timeChanged;
            if (timeChanged != null)
            {
                timeChanged();
            }
        }


        /// <summary>
        /// Both handlers only queue work and return. The raises for info and time are queued as
        /// separate BeginInvoke calls.
        /// </summary>
        public void HandleInfoChangedEvent()
        {
            Invoker.BeginInvoke(new VoidHandler(RaiseInfoChangedEventGuiT_));
        }
        public void HandleTimeChangedEvent()
        {
            Invoker.BeginInvoke(new VoidHandler(RaiseTimeChangedEventGuiT_));
        }

        private void RaiseInfoChangedEventGuiT_()
        {
            raise_InfoChanged();
        }
        private void RaiseTimeChangedEventGuiT_()
        {
            raise_TimeChanged();
        }
        /// <summary>
        /// Same structure as Stream.Dispose(bool): the factory is released in finally, and the
        /// return prevents a second DisposeUnmanaged.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    DisposeManaged();
                    return;
                }
                finally
                {
                    m_pNativeFactory.Dispose();
                }
            }
            DisposeUnmanaged();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Released only when Dispose(bool) is called with disposing true.
        /// </summary>
        private readonly Factory m_pNativeFactory;

        /// <summary>
        /// Holds the callback proxy, which refers back to this group only weakly.
        /// </summary>
        private StreamGroupCbProxy m_pCbProxy;

        private unsafe StreamGroupNativeImpl* m_pNativeImpl;
    }

    /// <summary>
    /// Forwards export updates together with their raw state and progress pointers.
    /// </summary>
    internal class ExportCbProxy : IDisposable, Galrarel.IExportCallback
    {
        public ExportCbProxy(Export pParent)
        {
            m_parent = new WeakReference(pParent);
        }

        private void DisposeManaged()
        {
        }

        private void DisposeUnmanaged()
        {
        }

        /// <summary>
        /// The pointers are passed through without being read here. HandleExportChangedEvent
        /// dereferences them before this call returns to native code.
        /// </summary>
        public unsafe void HandleExportUpdate(Galrarel.IExport.ExportState_t* state, Galrarel.IExport.ExportProgress_t* progress)
        {
            Export parent = m_parent.Target as Export;
            if (parent != null)
            {
                parent.HandleExportChangedEvent(state, progress);
            }
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                DisposeManaged();
            }
            else
            {
                DisposeUnmanaged();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Weak link to the owning Export, set once in the constructor.
        /// </summary>
        private WeakReference m_parent;
    }

    internal partial class Export : IExport
    {
        private void DisposeManaged()
        {
            DisposeUnmanaged();
        }

        /// <summary>
        /// Add and remove are instance-locked, so concurrent subscribers can't drop each other.
        /// </summary>
        public virtual event ExportProgressHandler ProgressChanged
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                m_progressChanged = (ExportProgressHandler)Delegate.Combine(m_progressChanged, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                m_progressChanged = (ExportProgressHandler)Delegate.Remove(m_progressChanged, value);
            }
        }

        /// <summary>
        /// State is dereferenced and progress is converted while still on the callback thread. That
        /// way, nothing queued for later keeps a pointer into native memory.
        /// </summary>
        public unsafe void HandleExportChangedEvent(Galrarel.IExport.ExportState_t* state, Galrarel.IExport.ExportProgress_t* progress)
        {
            // We need to convert these data types before we go to the GUI thread
            object[] args = new object[]
            {
                Helper.ToExportState(*state),
                Convert(progress)
            };
            // The array is bound by position to RaiseExportChangedEventDelegate_'s parameters, so
            // state must stay first and progress second. The compiler does not check this match.
            Invoker.BeginInvoke(new RaiseExportChangedEventDelegate_(RaiseExportChangedEventGuiT_), args);
        }
        private void RaiseExportChangedEventGuiT_(ExportState state, ExportProgress progress)
        {
            raise_ProgressChanged(state, progress);
        }
        /// <summary>
        /// Export owns no factory, so the disposing branch is just DisposeManaged, which in turn
        /// calls DisposeUnmanaged.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                DisposeManaged();
            }
            else
            {
                DisposeUnmanaged();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Typed signature for the queued call. It is needed because this payload has two
        /// arguments, which VoidHandler can't carry.
        /// </summary>
        private delegate void RaiseExportChangedEventDelegate_(ExportState state, ExportProgress progress);

        /// <summary>
        /// Backing delegate for ProgressChanged; null means no subscribers.
        /// </summary>
        private ExportProgressHandler m_progressChanged;

        private ExportCbProxy m_pCbProxy;

        private unsafe ExportNativeImpl* m_pNativeImpl;
    }

    /// <summary>
    /// Forwards backup progress notifications to the owning Backup, weakly.
    /// </summary>
    internal class BackupCbProxy : IDisposable, Galrarel.IBackupCallback
    {
        public BackupCbProxy(Backup pParent)
        {
            m_parent = new WeakReference(pParent);
        }

        private void DisposeManaged()
        {
        }

        private void DisposeUnmanaged()
        {
        }

        public void HandleBackupChange()
        {
            // Single read of Target, so a collection between check and use can't cause a null
            // call.
            Backup parent = m_parent.Target as Backup;
            if (parent != null)
            {
                parent.HandleBackupChangedEvent();
            }
        }
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                DisposeManaged();
            }
            else
            {
                DisposeUnmanaged();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private WeakReference m_parent;
    }

    internal partial class Backup : IBackup
    {
        private void DisposeManaged()
        {
            DisposeUnmanaged();
        }

        /// <summary>
        /// Instance-locked accessors, as on the other events in this file.
        /// </summary>
        public virtual event BackupProgressChange ProgressChanged
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                m_progressChanged = (BackupProgressChange)Delegate.Combine(m_progressChanged, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                m_progressChanged = (BackupProgressChange)Delegate.Remove(m_progressChanged, value);
            }
        }
        protected virtual void raise_ProgressChanged()
        {
            // Snapshot before the null check; subscribers receive no arguments and are expected to
            // query the Backup for details.
            BackupProgressChange progressChanged = m_progressChanged;
            if (progressChanged != null)
            {
                progressChanged();
            }
        }



        /// <summary>
        /// Only queues the raise. It never runs subscriber code on the native callback thread.
        /// </summary>
        public void HandleBackupChangedEvent()
        {
            Invoker.BeginInvoke(new VoidHandler(RaiseBackupChangedEventGuiT_));
        }

        private void RaiseBackupChangedEventGuiT_()
        {
            raise_ProgressChanged();
        }
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                DisposeManaged();
            }
            else
            {
                DisposeUnmanaged();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Backing delegate for ProgressChanged; written only under the instance lock.
        /// </summary>
        private BackupProgressChange m_progressChanged;

        private BackupCbProxy m_pCbProxy;

        private unsafe BackupNativeImpl* m_pNativeImpl;
    }

    /// <summary>
    /// Keeps only the weak owner link and the dispose hooks. Unlike the other proxies, it
    /// implements no Galrarel callback interface and forwards nothing.
    /// </summary>
    internal class EventStreamerCbProxy : IDisposable
    {
        public EventStreamerCbProxy(EventStreamer pParent)
        {
            m_parent = new WeakReference(pParent);
        }

        private void DisposeManaged()
        {
        }

        private void DisposeUnmanaged()
        {
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                DisposeManaged();
            }
            else
            {
                DisposeUnmanaged();
            }
        }
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private WeakReference m_parent;
    }

    internal partial class EventStreamer : IEventStreamer
    {
        /// <summary>
        /// Backing delegate for NewEvent; null when there are no subscribers.
        /// </summary>
        private EventStreamerEventHandler m_newEvent;

        private void DisposeManaged()
        {
            DisposeUnmanaged();
        }

        public virtual event EventStreamerEventHandler NewEvent
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                m_newEvent = (EventStreamerEventHandler)Delegate.Combine(m_newEvent, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                m_newEvent = (EventStreamerEventHandler)Delegate.Remove(m_newEvent, value);
            }
        }
        /// <summary>
        /// Same snapshot-then-invoke pattern, passing the same IEvent object to each subscriber in
        /// turn.
        /// </summary>
        protected virtual void raise_NewEvent(IEvent value)
        {
            EventStreamerEventHandler newEvent = m_newEvent;
            if (newEvent != null)
            {
                newEvent(value);
            }
        }

        /// <summary>
        /// GUI-side entry point whose shape matches RaiseNewEventDelegate_, so it can be queued
        /// with one argument.
        /// </summary>
        private void RaiseNewEventGuiT_(IEvent newEvent)
        {
            raise_NewEvent(newEvent);
        }
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                DisposeManaged();
            }
            else
            {
                DisposeUnmanaged();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private EventStreamerCbProxy m_pCbProxy;

        private unsafe EventStreamerNativeImpl* m_pNativeImpl;

        private delegate void RaiseNewEventDelegate_(IEvent newEvent);
    }

    /// <summary>
    /// Forwards native query errors to the owning Query.
    /// </summary>
    internal class QueryCbProxy : IDisposable, Galrarel.IQueryCallback
    {
        public QueryCbProxy(Query pParent)
        {
            m_parent = new WeakReference(pParent);
        }

        private void DisposeManaged()
        {
        }

        private void DisposeUnmanaged()
        {
        }

        /// <summary>
        /// The native error code is passed unchanged; conversion to MidalinError happens in the
        /// owner.
        /// </summary>
        public void HandleQueryError(MidalinError_t error)
        {
            Query parent = m_parent.Target as Query;
            if (parent != null)
            {
                parent.HandleQueryErrorEvent(error);
            }
        }
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                DisposeManaged();
            }
            else
            {
                DisposeUnmanaged();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private WeakReference m_parent;
    }

    internal partial class Query : IQuery
    {
        private void DisposeManaged()
        {
            DisposeUnmanaged();
        }

        /// <summary>
        /// Instance-locked accessors; the backing field is m_resultReceived.
        /// </summary>
        public virtual event QueryResultHandler ResultReceived
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                m_resultReceived = (QueryResultHandler)Delegate.Combine(m_resultReceived, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                m_resultReceived = (QueryResultHandler)Delegate.Remove(m_resultReceived, value);
            }
        }
        public virtual event VoidHandler ErrorOccurred
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                m_errorOccurred = (VoidHandler)Delegate.Combine(m_errorOccurred, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                m_errorOccurred = (VoidHandler)Delegate.Remove(m_errorOccurred, value);
            }
        }
        /// <summary>
        /// Snapshot-then-invoke. By the time handlers run, State and Error already hold the
        /// failure.
        /// </summary>
        protected virtual void raise_ErrorOccurred()
        {
            VoidHandler errorOccurred = m_errorOccurred;
            if (errorOccurred != null)
            {
                errorOccurred();
            }
        }

        /// <summary>
        /// Returns the last value written. HandleQueryErrorEvent writes it on the callback thread
        /// without the instance lock.
        /// </summary>
        public virtual QueryState State
        {
            get
            {
                return m_queryState;
            }
        }
        public virtual MidalinError Error
        {
            get
            {
                return m_error;
            }
        }
        /// <summary>
        /// Copies the buffered results into a new list, so the caller can modify it freely. With
        /// bFlush true, the buffer is then cleared. Example: with three results buffered,
        /// GetQueryResults(true) returns those three. A following GetQueryResults(false) returns an
        /// empty list until new results are added.
        /// </summary>
        public virtual List<IQueryResult> GetQueryResults(bool bFlush)
        {
            List<IQueryResult> list = new List<IQueryResult>();
            foreach (IQueryResult item in m_currentResults)
            {
                list.Add(item);
            }
            if (bFlush)
            {
                m_currentResults.Clear();
            }
            return list;
        }

        protected delegate void RaiseNewQueryResultEventDelegate_(IQueryResult results, QueryState queryState);

        /// <summary>
        /// State and Error are set on the callback thread before the raise is posted. Handlers of
        /// ErrorOccurred therefore already see Failure and the converted error when they run.
        /// </summary>
        public void HandleQueryErrorEvent(MidalinError_t error)
        {
            m_queryState = QueryState.Failure;
            m_error = Helper.ToMidalinError(error);
            // MethodInvoker from System.Windows.Forms has the same no-argument, void shape as
            // VoidHandler.
            Invoker.BeginInvoke(new MethodInvoker(RaiseQueryErrorEventGuiT_));
        }
        /// <summary>
        /// Queued entry point whose signature matches RaiseNewQueryResultEventDelegate_. It
        /// forwards the result and the state to ResultReceived subscribers.
        /// </summary>
        protected void RaiseNewQueryResultEventGuiT_(IQueryResult results, QueryState queryState)
        {
            raise_ResultReceived(results, queryState);
        }
        protected void RaiseQueryErrorEventGuiT_()
        {
            raise_ErrorOccurred();
        }
        /// <summary>
        /// No factory here, so disposing runs DisposeManaged, and through it DisposeUnmanaged.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                DisposeManaged();
            }
            else
            {
                DisposeUnmanaged();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Backing delegates for ResultReceived and ErrorOccurred; null means no subscribers.
        /// </summary>
        private QueryResultHandler m_resultReceived;
        private VoidHandler m_errorOccurred;

        protected QueryCbProxy m_pCbProxy;

        protected unsafe QueryNativeImpl* m_pNativeImpl;

        /// <summary>
        /// Set to QueryState.Failure by HandleQueryErrorEvent and exposed through State.
        /// </summary>
        protected QueryState m_queryState;

        /// <summary>
        /// Converted error exposed through Error; set together with m_queryState.
        /// </summary>
        protected MidalinError m_error;

        /// <summary>
        /// Held weakly, so this query does not keep the data store alive.
        /// </summary>
        protected WeakReference m_pDataStore;

        /// <summary>
        /// Buffer that GetQueryResults copies from and, with bFlush, empties.
        /// </summary>
        protected List<IQueryResult> m_currentResults;
    }

    /// <summary>
    /// Forwards a native bookmark change to the owning Bookmark. The change is reported as the
    /// owner's info-changed event.
    /// </summary>
    internal class BookmarkCbProxy : IDisposable, Galrarel.IBookmarkCallback
    {
        public BookmarkCbProxy(Bookmark pParent)
        {
            m_parent = new WeakReference(pParent);
        }

        private void DisposeManaged()
        {
        }

        private void DisposeUnmanaged()
        {
        }

        public void HandleBookmarkChange()
        {
            // Target is read once into a local, so the null check and the call see the same
            // object.
            Bookmark parent = m_parent.Target as Bookmark;
            if (parent != null)
            {
                parent.HandleInfoChangedEvent();
            }
        }
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                DisposeManaged();
            }
            else
            {
                DisposeUnmanaged();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Weak link to the owning Bookmark; Target is null once the Bookmark is collected.
        /// </summary>
        private WeakReference m_parent;
    }
}
