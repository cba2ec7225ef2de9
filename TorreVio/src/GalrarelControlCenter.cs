using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading;
using System.Windows.Forms;

namespace TorreVio
{
    /// <summary>
    /// The SDK instance: it owns the native client, the NVRs it has added and the invoker that
    /// delivers every SDK event.
    /// </summary>
    internal class GalrarelControlCenter : IGalrarelControlCenter
    {
        private readonly Galrarel.IClient m_pNativeClient;
        private readonly GalrarelControlCenterCbProxy m_pCbProxy;
        private readonly Dictionary<string, Nvr> m_nvrs = new Dictionary<string, Nvr>();
        private readonly Thread m_invokerThread;
        private readonly ApplicationContext m_invokerContext = new ApplicationContext();
        private bool m_disposed;

        /// <summary>
        /// In service mode the invoker control is made on a thread of its own that pumps messages;
        /// otherwise on the calling thread, which must pump.
        /// </summary>
        public GalrarelControlCenter(SdkInitParams initParams)
        {
            if (initParams.ServiceMode)
            {
                Exception error = null;
                var created = new ManualResetEvent(false);
                m_invokerThread = new Thread(() =>
                {
                    try
                    {
                        Invoker.Create();
                    }
                    catch (Exception e)
                    {
                        error = e;
                        return;
                    }
                    finally
                    {
                        created.Set();
                    }
                    Application.Run(m_invokerContext);
                    m_invokerContext.MainForm?.Dispose();
                }) { IsBackground = true, Name = "TorreVio events" };
                m_invokerThread.SetApartmentState(ApartmentState.STA);
                m_invokerThread.Start();
                created.WaitOne();
                if (error != null)
                {
                    throw error;
                }
            }
            else
            {
                Invoker.Create();
            }

            m_pCbProxy = new GalrarelControlCenterCbProxy(this);
            m_pNativeClient = new Galrarel.IClient(m_pCbProxy);
            if (initParams.AutoDiscoverNvrs)
            {
                m_pNativeClient.DiscoverNvrs();
            }
        }

        public virtual ushort DefaultNvrPortNumber => Galrarel.IClient.DefaultNvrPort;

        public virtual MidalinError AddNvr(string hostname, int port)
        {
            if (port < 0 || port > ushort.MaxValue)
            {
                return MidalinError.InvalidArgument;
            }
            return Helper.ToMidalinError(m_pNativeClient.AddNvr(hostname, (ushort)port));
        }

        public virtual INvr GetNvr(IPAddress address)
        {
            lock (m_nvrs)
            {
                return m_nvrs.Values.FirstOrDefault(n => n.Address.Equals(address));
            }
        }

        public virtual IRequestor CreateRequestor()
        {
            return new Requestor(new Galrarel.IRequestor(m_pNativeClient));
        }

        public virtual IStreamGroup CreateStreamGroup(PlaybackMode mode)
        {
            return new StreamGroup(new Galrarel.IStreamGroup(Helper.ToSysPlaybackMode(mode)));
        }

        public virtual MidalinError CreateStreamWindow(IEntityCamera camera, IStreamGroup streamGroup, out IStreamWindow streamWindow)
        {
            streamWindow = null;
            if (!(camera is EntityCamera entityCamera) || !(streamGroup is StreamGroup group))
            {
                return MidalinError.InvalidArgument;
            }
            streamWindow = new StreamWindow(new Galrarel.NativeStream(entityCamera.GetNative(), group.Native));
            return MidalinError.Success;
        }

        /// <summary>
        /// The clip must end after it starts; the export writes nothing until Start.
        /// </summary>
        public virtual unsafe MidalinError CreateExport(ExportParamsAvi exportParams, IEntityCamera camera, DateTime startTime, DateTime endTime, string fileName, out IExport export)
        {
            export = null;
            if (!(camera is EntityCamera entityCamera) || endTime <= startTime)
            {
                return MidalinError.InvalidArgument;
            }
            Galrarel.RelativeGraphicRect_t rect;
            Helper.Convert(&rect, System.Drawing.RectangleF.FromLTRB(exportParams.Left, exportParams.Top, exportParams.Right, exportParams.Bottom));
            export = new Export(new Galrarel.IExport(entityCamera.GetNative(), startTime, endTime, fileName, exportParams.Resolution, rect,
                Helper.ToSysCompressionFormat(exportParams.Compression)));
            return MidalinError.Success;
        }

        internal List<Nvr> Nvrs
        {
            get
            {
                lock (m_nvrs)
                {
                    return m_nvrs.Values.ToList();
                }
            }
        }

        /// <summary>
        /// The native client has added an NVR: it gets its wrapper.
        /// </summary>
        public void HandleNvrListAddEvent(string nvrUuid)
        {
            Galrarel.INvr nvr = m_pNativeClient.GetNvr(nvrUuid);
            lock (m_nvrs)
            {
                m_nvrs[nvrUuid] = new Nvr(this, nvr);
            }
        }

        /// <summary>
        /// A file archive is a data store that an NVR reads from a file; it is traced, as nothing
        /// here lists archives.
        /// </summary>
        public void HandleFileArchiveListAddEvent(string nvrUuid, string dataStoreUuid)
        {
            System.Diagnostics.Trace.WriteLineIf(Logger.s_galrarelTraceSwitch.TraceInfo,
                string.Format("File archive {0} added on NVR {1}", dataStoreUuid, nvrUuid));
        }

        /// <summary>
        /// Ends the invoker's thread and clears the invoker, so that another instance may be made.
        /// </summary>
        public void Dispose()
        {
            if (m_disposed)
            {
                return;
            }
            m_disposed = true;
            m_pNativeClient.Dispose();
            foreach (Nvr nvr in Nvrs)
            {
                nvr.Dispose();
            }
            InvokerControl control = Invoker.InvokeObject;
            Invoker.ClearInvokerObject();
            if (m_invokerThread != null)
            {
                control.BeginInvoke(new MethodInvoker(() =>
                {
                    control.Dispose();
                    // Mono posts the quit message to the thread of the context's main form, or without
                    // one to the thread that first used Windows Forms; a hidden form keeps it here.
                    var quit = new Form();
                    _ = quit.Handle;
                    m_invokerContext.MainForm = quit;
                    m_invokerContext.ExitThread();
                }));
                m_invokerThread.Join();
            }
            else
            {
                control.Dispose();
            }
            m_pCbProxy.Dispose();
        }
    }
}
