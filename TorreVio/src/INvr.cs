/*
 * Models a recording server connection as a data store. It raises events for changes to name,
 * address, online state, authentication and readiness, and for alarms being added or removed. It
 * also provides login and logout, alarm lookup by id or by name, HTTP endpoints and network
 * connection type, identity and software version, the license, and creation of an audio input
 * stream for a camera. Several members are obsolete, and their attributes direct callers to the
 * two-argument Login and to the separate change events. Boolean getters return one-byte marshaled
 * values.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Runtime.InteropServices;

namespace TorreVio {
    // ReSharper disable once InconsistentNaming
    public interface INvr : IDataStore {

        [Obsolete("This method is deprecated. Please use the separate NameChanged, OnlineChanged, and AuthenticatedChanged events to track the three property changes to a site.")]
        event VoidHandler InfoChanged;
        event StringHandler NameChanged;
        event AddressHandler AddressChanged;
        event BoolHandler OnlineChanged;
        event BoolHandler AuthenticatedChanged;
        event BoolHandler NvrReady;
        event UuidHandler AlarmAdd;
        event UuidHandler AlarmRemove;

        bool Online { [return: MarshalAs(UnmanagedType.U1)] get; }

        [Obsolete("This method no longer indicates if a site is actually shutting down")]
        bool IsShuttingDown { [return: MarshalAs(UnmanagedType.U1)] get; }

        bool Ready { [return: MarshalAs(UnmanagedType.U1)] get; }

        /// <summary>
        /// Reports the outcome as a LoginResult instead of throwing; Successful is the only
        /// non-error value in that enum.
        /// </summary>
        LoginResult Login(string userName, string passWord);

        [Obsolete("This method is deprecated. Please Use the Login method that does not require the reserved parameter.")]
        LoginResult Login(string userName, string passWord, uint reserved);

        /// <summary>
        /// The obsolete extended login takes two steps. LoginExStart returns an ILoginExInfo that
        /// carries a nonce and the accepted authentication types, and that same object is passed to
        /// LoginExEnd together with a hash.
        /// </summary>
        [Obsolete("This method is deprecated and will be removed soon. Use the Login method.")]
        ILoginExInfo LoginExStart(string userName);

        [Obsolete("This method is deprecated and will be removed soon. Use the Login method.")]
        ILoginExInfo LoginExStart(string userName, uint reserved);

        [Obsolete("This method is deprecated and will be removed soon. Use the Login method.")]
        LoginResult LoginExEnd(ILoginExInfo loginExInfo, string hash, AuthenticationType authenticationType);

        [Obsolete("This method is deprecated and will be removed soon. Use the Login method.")]
        LoginResult LoginExEnd(ILoginExInfo loginExInfo, string hash);


        bool Authenticated { [return: MarshalAs(UnmanagedType.U1)] get; }

        MidalinError Logout();

        bool HasAlarms { [return: MarshalAs(UnmanagedType.U1)] get; }

        IAlarm GetAlarmById(string alarmId);
        IAlarm GetAlarmByName(string alarmName);

        #region SDK Methods
        NetworkConnectionType NvrNetworkConnectionType { get; set; }

        IEnumerable<EndPoint> HttpEndpoints { get; }
        List<IAlarm> Alarms { get; }

        #endregion

        string Name { get; }
        string Hostname { get; }
        IPAddress Address { get; }
        ushort Port { get; }
        Version NvrSoftwareVersion { get; }
        ILicenseAbilities License { get; }
        /// <summary>
        /// The returned stream is IDisposable and has its own Open and Close members.
        /// </summary>
        IAudioInStream CreateAudioInStream(IEntityCamera camera, FormatParams @params);
    }
}
