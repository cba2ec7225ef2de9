/*
 * Wraps one native NVR for the control center. The native side calls the Handle methods, which
 * compare its current values with copies kept here. They post a separate event through
 * Invoker.BeginInvoke for each change, and InfoChanged when any changed. Devices and alarms are
 * wrapped lazily and cached per native object, so repeated reads return the same wrappers. Dispose
 * clears the native callback and disposes the cached alarms.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;

namespace TorreVio
{
    /// <summary>
    /// An NVR the control center has added. The native NVR reports its changes here; each value
    /// that differs from the last one reported raises its own event through the invoker.
    /// </summary>
    internal class Nvr : INvr, Galrarel.INvrCallback, IDisposable
    {
        private readonly GalrarelControlCenter m_pAcc;
        private readonly Galrarel.INvr m_pNative;
        private readonly LicenseAbilities m_license;
        /// <summary>
        /// Wrapper caches keyed by native object; each dictionary is also the lock that guards it,
        /// and m_devices also guards the last-seen values below.
        /// </summary>
        private readonly Dictionary<Galrarel.IDevice, Device> m_devices = new Dictionary<Galrarel.IDevice, Device>();
        private readonly Dictionary<Galrarel.IAlarm, Alarm> m_alarms = new Dictionary<Galrarel.IAlarm, Alarm>();
        /// <summary>
        /// Last values reported. They start as null and false, so the first HandleNvrInfoChange
        /// posts NameChanged for any non-null name, and posts the bool events only for values that
        /// are true.
        /// </summary>
        private string m_name;
        private IPAddress m_address;
        private bool m_online;
        private bool m_authenticated;
        private bool m_ready;

        public Nvr(GalrarelControlCenter pAcc, Galrarel.INvr pNative)
        {
            m_pAcc = pAcc;
            m_pNative = pNative;
            m_license = new LicenseAbilities(pNative);
            // Registered last, so a callback that arrives at once finds m_license already made.
            pNative.SetCallback(this);
        }

        #region Events
        [Obsolete]
        public event VoidHandler InfoChanged;
        public event StringHandler NameChanged;
        public event AddressHandler AddressChanged;
        public event BoolHandler OnlineChanged;
        public event BoolHandler AuthenticatedChanged;
        public event BoolHandler NvrReady;
        public event UuidHandler AlarmAdd;
        public event UuidHandler AlarmRemove;

        /// <summary>
        /// Runs on the native thread: compares with the values last seen and posts one event for
        /// each change.
        /// </summary>
        public void HandleNvrInfoChange()
        {
            // Example: Online goes from false to true and nothing else changes. Post_ stores true
            // and posts OnlineChanged(true), changed becomes true, and InfoChanged is posted after
            // it. A second call with the same values posts neither.
            bool changed = false;
            lock (m_devices)
            {
                if (m_name != m_pNative.Name)
                {
                    m_name = m_pNative.Name;
                    Invoker.BeginInvoke(new StringHandler(RaiseNameChangedGuiT_), m_name);
                    changed = true;
                }
                // The static Equals treats two nulls as equal and compares IPAddress values, not
                // references.
                if (!Equals(m_address, m_pNative.Address))
                {
                    m_address = m_pNative.Address;
                    Invoker.BeginInvoke(new AddressHandler(RaiseAddressChangedGuiT_), m_address);
                    changed = true;
                }
                // |= is used rather than ||, so every Post_ runs and a later change is not skipped
                // after an earlier one.
                changed |= Post_(ref m_online, m_pNative.Online, RaiseOnlineChangedGuiT_);
                changed |= Post_(ref m_authenticated, m_pNative.Authenticated, RaiseAuthenticatedChangedGuiT_);
                changed |= Post_(ref m_ready, m_pNative.Ready, RaiseNvrReadyGuiT_);
            }
            if (changed)
            {
                Invoker.BeginInvoke(new VoidHandler(RaiseInfoChangedGuiT_));
            }
            // The licence is told on every call, changed or not.
            m_license.HandleInfoChangedEvent();
        }

        public void HandleAlarmAdd(string alarmId)
        {
            Invoker.BeginInvoke(new UuidHandler(RaiseAlarmAddGuiT_), alarmId);
        }

        public void HandleAlarmRemove(string alarmId)
        {
            Invoker.BeginInvoke(new UuidHandler(RaiseAlarmRemoveGuiT_), alarmId);
        }

        /// <summary>
        /// Stores now in the caller's field and posts raise with it only when it differs from last;
        /// the return value tells whether it did.
        /// </summary>
        private static bool Post_(ref bool last, bool now, BoolHandler raise)
        {
            if (last == now)
            {
                return false;
            }
            last = now;
            // The value is passed along, so a handler sees the value compared here, not one read
            // later.
            Invoker.BeginInvoke(raise, now);
            return true;
        }

#pragma warning disable CS0612 // Type or member is obsolete
        private void RaiseInfoChangedGuiT_() => InfoChanged?.Invoke();
#pragma warning restore CS0612 // Type or member is obsolete
        private void RaiseNameChangedGuiT_(string name) => NameChanged?.Invoke(name);
        private void RaiseAddressChangedGuiT_(IPAddress address) => AddressChanged?.Invoke(address);
        private void RaiseOnlineChangedGuiT_(bool online) => OnlineChanged?.Invoke(online);
        private void RaiseAuthenticatedChangedGuiT_(bool authenticated) => AuthenticatedChanged?.Invoke(authenticated);
        private void RaiseNvrReadyGuiT_(bool ready) => NvrReady?.Invoke(ready);
        private void RaiseAlarmAddGuiT_(string alarmId) => AlarmAdd?.Invoke(alarmId);
        private void RaiseAlarmRemoveGuiT_(string alarmId) => AlarmRemove?.Invoke(alarmId);
        #endregion

        #region Connection and login
        public bool Online => m_pNative.Online;

        [Obsolete]
        public bool IsShuttingDown => false;

        public bool Ready => m_pNative.Ready;
        public bool Authenticated => m_pNative.Authenticated;
        public bool Valid => m_pNative.Valid;

        public LoginResult Login(string userName, string passWord)
        {
            return Helper.ToLoginResult(m_pNative.Login(userName, passWord));
        }

        [Obsolete]
        public LoginResult Login(string userName, string passWord, uint reserved)
        {
            // reserved is ignored.
            return Login(userName, passWord);
        }

        [Obsolete]
        public ILoginExInfo LoginExStart(string userName)
        {
            return new LoginExInfo(m_pNative.LoginExStart(userName));
        }

        [Obsolete]
        public ILoginExInfo LoginExStart(string userName, uint reserved)
        {
            return LoginExStart(userName);
        }

        [Obsolete]
        public LoginResult LoginExEnd(ILoginExInfo loginExInfo, string hash, AuthenticationType authenticationType)
        {
            // loginExInfo must be the LoginExInfo returned by LoginExStart, as it is cast to that
            // class.
            return Helper.ToLoginResult(m_pNative.LoginExEnd(((LoginExInfo)loginExInfo).GetNative(), hash, Helper.ToSysAuthenticationType(authenticationType)));
        }

        [Obsolete]
        public LoginResult LoginExEnd(ILoginExInfo loginExInfo, string hash)
        {
            // Uses the authentication types carried by the LoginExStart answer.
            return LoginExEnd(loginExInfo, hash, loginExInfo.AuthenticationTypes);
        }

        public MidalinError Logout()
        {
            return Helper.ToMidalinError(m_pNative.Logout());
        }
        #endregion

        #region Server
        public string Name => m_pNative.Name;
        public string Hostname => m_pNative.Hostname;
        public IPAddress Address => m_pNative.Address;
        public ushort Port => m_pNative.Port;
        public Version NvrSoftwareVersion => m_pNative.Version;
        public ILicenseAbilities License => m_license;

        public NetworkConnectionType NvrNetworkConnectionType
        {
            get { return Helper.ToNetworkConnectionType(m_pNative.ConnectionType); }
            set { m_pNative.ConnectionType = Helper.ToSysNetworkConnectionType(value); }
        }

        /// <summary>
        /// ToList gives a snapshot that later changes on the NVR do not alter.
        /// </summary>
        public IEnumerable<EndPoint> HttpEndpoints => m_pNative.HttpEndpoints.Cast<EndPoint>().ToList();

        /// <summary>
        /// Reads the native list directly, without making wrappers or taking the lock.
        /// </summary>
        public bool HasDevices => m_pNative.Devices.Count > 0;

        public List<IDevice> Devices
        {
            get
            {
                lock (m_devices)
                {
                    // ToList runs inside the lock, so every GetDevice_ call happens while
                    // m_devices is held.
                    return m_pNative.Devices.Select(d => GetDevice_(d)).Cast<IDevice>().ToList();
                }
            }
        }

        /// <summary>
        /// The caller must hold the m_devices lock. The first sight of a native device creates its
        /// wrapper, and later calls return the same one.
        /// </summary>
        private Device GetDevice_(Galrarel.IDevice pDevice)
        {
            if (!m_devices.TryGetValue(pDevice, out Device device))
            {
                device = new Device(pDevice);
                m_devices[pDevice] = device;
            }
            return device;
        }

        public IAudioInStream CreateAudioInStream(IEntityCamera camera, FormatParams @params)
        {
            // camera must be an EntityCamera made by the SDK, as it is cast to that class; a null
            // native audio input gives null.
            Galrarel.IAudioIn pAudioIn = m_pNative.CreateAudioIn(((EntityCamera)camera).GetNative(), @params.SampleRate, @params.Channels, @params.BitsPerSample);
            return pAudioIn == null ? null : new AudioInStream(pAudioIn);
        }
        #endregion

        #region Alarms
        public bool HasAlarms => m_pNative.Alarms.Count > 0;

        public List<IAlarm> Alarms
        {
            get
            {
                lock (m_alarms)
                {
                    return m_pNative.Alarms.Select(a => GetAlarm_(a)).Cast<IAlarm>().ToList();
                }
            }
        }

        public IAlarm GetAlarmById(string alarmId)
        {
            // Returns the first match, or null when none matches; among alarms that share a name,
            // GetAlarmByName returns the first.
            return FindAlarm_(a => a.Id == alarmId);
        }

        public IAlarm GetAlarmByName(string alarmName)
        {
            return FindAlarm_(a => a.Name == alarmName);
        }

        private IAlarm FindAlarm_(Func<Galrarel.IAlarm, bool> match)
        {
            // The native list is searched outside the lock; only the cache lookup is guarded.
            Galrarel.IAlarm pAlarm = m_pNative.Alarms.FirstOrDefault(match);
            if (pAlarm == null)
            {
                return null;
            }
            lock (m_alarms)
            {
                return GetAlarm_(pAlarm);
            }
        }

        /// <summary>
        /// The caller must hold the m_alarms lock; each new wrapper gets this NVR and the control
        /// center.
        /// </summary>
        private Alarm GetAlarm_(Galrarel.IAlarm pAlarm)
        {
            if (!m_alarms.TryGetValue(pAlarm, out Alarm alarm))
            {
                alarm = new Alarm(this, pAlarm, m_pAcc);
                m_alarms[pAlarm] = alarm;
            }
            return alarm;
        }
        #endregion

        public void Dispose()
        {
            // Cleared first, so the native NVR holds no callback while the alarm wrappers are torn
            // down.
            m_pNative.SetCallback(null);
            lock (m_alarms)
            {
                foreach (Alarm alarm in m_alarms.Values)
                {
                    alarm.Dispose();
                }
                // Emptied so that a later Alarms read builds fresh wrappers rather than returning
                // disposed ones.
                m_alarms.Clear();
            }
        }
    }
}
