// Stand-in for the native video SDK's server items: devices, alarms, the licence and the login
// information of the two-step login. Alarms live on the site, so every client sees one state.
using System.Collections.Generic;

namespace Galrarel
{
    public class IDevice
    {
        internal IDevice(IEntityCamera camera)
        {
            Entities = new List<IEntity> { camera };
            if (camera.Ptz != null)
            {
                Entities.Add(camera.Ptz);
            }
        }

        public List<IEntity> Entities { get; }
    }

    public class IEntity
    {
        internal IEntity(string deviceId, string name, string nvrUuid)
        {
            DeviceId = deviceId;
            Name = name;
            ReportingNvrUuid = nvrUuid;
            ReportingDataStoreUuid = nvrUuid;
        }

        public string DeviceId { get; }
        public string Name { get; }
        public string ReportingNvrUuid { get; }
        public string ReportingDataStoreUuid { get; }
    }

    public partial class IAlarm
    {
        private readonly List<IAlarmCallback> m_callbacks = new List<IAlarmCallback>();
        private bool m_enable;

        internal IAlarm(string id, string name, bool enable)
        {
            Id = id;
            Name = name;
            m_enable = enable;
        }

        public string Id { get; }
        public string Name { get; }

        /// <summary>
        /// Changes the alarm on the server; everyone registered hears of it.
        /// </summary>
        public bool Enable
        {
            get { return m_enable; }
            set
            {
                if (m_enable == value)
                {
                    return;
                }
                m_enable = value;
                IAlarmCallback[] callbacks;
                lock (m_callbacks)
                {
                    callbacks = m_callbacks.ToArray();
                }
                foreach (IAlarmCallback callback in callbacks)
                {
                    callback.HandleAlarmInfoChange();
                }
            }
        }

        public void AddCallback(IAlarmCallback callback)
        {
            lock (m_callbacks)
            {
                m_callbacks.Add(callback);
            }
        }

        public void RemoveCallback(IAlarmCallback callback)
        {
            lock (m_callbacks)
            {
                m_callbacks.Remove(callback);
            }
        }
    }

    public class ILicenseAbilities
    {
        internal ILicenseAbilities(bool valid, uint licenceClass, string vendorId, bool gateway)
        {
            Valid = valid;
            Class = licenceClass;
            VendorId = vendorId;
            Gateway = gateway;
        }

        public bool Valid { get; }
        public uint Class { get; }
        public string VendorId { get; }
        public bool Gateway { get; }
    }

    public class ILoginExInfo
    {
        internal ILoginExInfo(string userName, LoginResult_t result, string nonce, AuthenticationType_t authenticationTypes)
        {
            UserName = userName;
            Result = result;
            Nonce = nonce;
            AuthenticationTypes = authenticationTypes;
        }

        internal string UserName { get; }
        public LoginResult_t Result { get; }
        public string Nonce { get; }
        public AuthenticationType_t AuthenticationTypes { get; }
    }
}
