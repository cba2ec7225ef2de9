// Stand-in for the native video SDK's client, which keeps the list of NVRs the program added.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Galrarel
{
    public class IClient : IDisposable
    {
        public const ushort DefaultNvrPort = 38880;

        private readonly IClientCallback m_callback;
        private readonly Dictionary<string, INvr> m_nvrs = new Dictionary<string, INvr>();

        public IClient(IClientCallback callback)
        {
            m_callback = callback;
        }

        /// <summary>
        /// Adds the site's NVR, as if it had been found on the network.
        /// </summary>
        public void DiscoverNvrs()
        {
            Site site = Site.Load();
            AddNvr(site.Address.ToString(), site.Port);
        }

        /// <summary>
        /// Adds the NVR at host and port and starts connecting to it; NotFound when the site is not
        /// there.
        /// </summary>
        public MidalinError_t AddNvr(string host, ushort port)
        {
            Site site = Site.Load();
            if (!site.Serves(host, port))
            {
                return MidalinError_t.NotFound;
            }
            INvr nvr;
            lock (m_nvrs)
            {
                if (m_nvrs.ContainsKey(site.Uuid))
                {
                    return MidalinError_t.Success;
                }
                nvr = new INvr(site, host);
                m_nvrs[site.Uuid] = nvr;
            }
            m_callback.HandleNvrListAddEvent(site.Uuid);
            nvr.Connect();
            return MidalinError_t.Success;
        }

        public INvr GetNvr(string uuid)
        {
            lock (m_nvrs)
            {
                m_nvrs.TryGetValue(uuid, out INvr nvr);
                return nvr;
            }
        }

        /// <summary>
        /// The camera with that id on a logged-in NVR of this client (that NVR when nvrUuid is given).
        /// </summary>
        public IEntityCamera FindCamera(string nvrUuid, string deviceId)
        {
            lock (m_nvrs)
            {
                return m_nvrs.Values.Where(n => string.IsNullOrEmpty(nvrUuid) || n.Uuid == nvrUuid)
                    .SelectMany(n => n.Devices).SelectMany(d => d.Entities).OfType<IEntityCamera>()
                    .FirstOrDefault(c => c.DeviceId == deviceId);
            }
        }

        public void Dispose()
        {
            lock (m_nvrs)
            {
                foreach (INvr nvr in m_nvrs.Values)
                {
                    nvr.Dispose();
                }
                m_nvrs.Clear();
            }
        }
    }
}
