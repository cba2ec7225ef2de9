// Stand-in for the native video SDK's NVR connection and data store: it connects to the in-process
// site, checks logins against the site's users and hands out the site's devices and alarms.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading;

namespace Galrarel
{
    public partial class IDataStore
    {
        public string Uuid { get; protected set; }
        public virtual bool Valid { get; protected set; }
        public virtual List<IDevice> Devices { get; protected set; } = new List<IDevice>();
    }

    public class INvr : IDataStore, IDisposable
    {
        private readonly Site m_site;
        private readonly ManualResetEvent m_connected = new ManualResetEvent(false);
        private readonly List<string> m_nonces = new List<string>();
        private INvrCallback m_callback;
        private Thread m_connectThread;

        internal INvr(Site site, string hostname)
        {
            m_site = site;
            Uuid = site.Uuid;
            Hostname = hostname;
            Address = site.Address;
            Port = site.Port;
            Name = string.Empty;
        }

        public string Hostname { get; }
        public IPAddress Address { get; }
        public ushort Port { get; }
        public string Name { get; private set; }
        public Version Version { get; private set; }
        public bool Online { get; private set; }
        public bool Ready { get; private set; }
        public bool Authenticated { get; private set; }
        public NetworkConnectionType_t ConnectionType { get; set; }
        public List<IPEndPoint> HttpEndpoints => m_site.Endpoints;
        public List<IAlarm> Alarms => Authenticated ? m_site.Alarms : new List<IAlarm>();
        public ILicenseAbilities License => Authenticated ? m_site.License : new ILicenseAbilities(false, 0, string.Empty, false);

        public void SetCallback(INvrCallback callback)
        {
            m_callback = callback;
        }

        /// <summary>
        /// Connects on a thread of its own; after the handshake's round trip the NVR is online and
        /// ready, and tells its callback.
        /// </summary>
        internal void Connect()
        {
            m_connectThread = new Thread(() =>
            {
                Thread.Sleep(100);
                Name = m_site.Name;
                Version = m_site.Version;
                Online = Valid = Ready = true;
                m_connected.Set();
                m_callback?.HandleNvrInfoChange();
            }) { IsBackground = true, Name = "NVR connect" };
            m_connectThread.Start();
        }

        public LoginResult_t Login(string userName, string password)
        {
            m_connected.WaitOne(TimeSpan.FromSeconds(10));
            if (!m_site.Users.TryGetValue(userName ?? string.Empty, out string expected))
            {
                return LoginResult_t.ErrNoUser;
            }
            if (expected != password)
            {
                return LoginResult_t.ErrBadPassword;
            }
            SetAuthenticated_(true);
            return LoginResult_t.Successful;
        }

        /// <summary>
        /// First step of the two-step login: a fresh nonce for the user, to hash with the password.
        /// </summary>
        public ILoginExInfo LoginExStart(string userName)
        {
            m_connected.WaitOne(TimeSpan.FromSeconds(10));
            byte[] bytes = new byte[16];
            using (var random = RandomNumberGenerator.Create())
            {
                random.GetBytes(bytes);
            }
            string nonce = BitConverter.ToString(bytes).Replace("-", string.Empty).ToLowerInvariant();
            lock (m_nonces)
            {
                m_nonces.Add(nonce);
            }
            LoginResult_t result = m_site.Users.ContainsKey(userName ?? string.Empty) ? LoginResult_t.Successful : LoginResult_t.ErrNoUser;
            return new ILoginExInfo(userName, result, nonce, AuthenticationType_t.Sha256);
        }

        /// <summary>
        /// Second step: hash must be the lower-case hex SHA-256 of the nonce followed by the password.
        /// A nonce is good for one try.
        /// </summary>
        public LoginResult_t LoginExEnd(ILoginExInfo info, string hash, AuthenticationType_t type)
        {
            lock (m_nonces)
            {
                if (!m_nonces.Remove(info.Nonce) || info.Result != LoginResult_t.Successful)
                {
                    return LoginResult_t.ErrNoUser;
                }
            }
            if (type != AuthenticationType_t.Sha256 || !string.Equals(hash, Sha256Hex(info.Nonce + m_site.Users[info.UserName]), StringComparison.OrdinalIgnoreCase))
            {
                return LoginResult_t.ErrBadPassword;
            }
            SetAuthenticated_(true);
            return LoginResult_t.Successful;
        }

        private static string Sha256Hex(string text)
        {
            using (var sha = SHA256.Create())
            {
                return BitConverter.ToString(sha.ComputeHash(Encoding.UTF8.GetBytes(text))).Replace("-", string.Empty).ToLowerInvariant();
            }
        }

        public MidalinError_t Logout()
        {
            if (!Authenticated)
            {
                return MidalinError_t.NotLoggedIn;
            }
            SetAuthenticated_(false);
            return MidalinError_t.Success;
        }

        /// <summary>
        /// Logging in brings the site's devices and alarms; logging out takes them away again.
        /// </summary>
        private void SetAuthenticated_(bool authenticated)
        {
            if (Authenticated == authenticated)
            {
                return;
            }
            List<IAlarm> alarms = m_site.Alarms;
            Authenticated = authenticated;
            Devices = authenticated ? m_site.Devices : new List<IDevice>();
            m_callback?.HandleNvrInfoChange();
            foreach (IAlarm alarm in alarms)
            {
                if (authenticated)
                {
                    m_callback?.HandleAlarmAdd(alarm.Id);
                }
                else
                {
                    m_callback?.HandleAlarmRemove(alarm.Id);
                }
            }
        }

        /// <summary>
        /// The camera's audio, for a logged-in user.
        /// </summary>
        public IAudioIn CreateAudioIn(IEntityCamera camera, uint sampleRate, ushort channels, ushort bitsPerSample)
        {
            return Authenticated ? new IAudioIn(sampleRate, channels, bitsPerSample) : null;
        }

        public void Dispose()
        {
            m_connectThread?.Join();
            m_callback = null;
        }
    }
}
