// Stand-in for the NVR server that the native SDK connects to: one site read from a plain settings
// file (site.ini beside this assembly, or the file that GALRAREL_SITE names), kept in process.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;

namespace Galrarel
{
    internal class Site
    {
        private static readonly Dictionary<string, Site> s_sites = new Dictionary<string, Site>();

        public string Uuid;
        public string Name;
        public IPAddress Address;
        public ushort Port;
        public Version Version;
        public readonly Dictionary<string, string> Users = new Dictionary<string, string>();
        public readonly List<IDevice> Devices = new List<IDevice>();
        public readonly List<IAlarm> Alarms = new List<IAlarm>();
        public readonly List<IPEndPoint> Endpoints = new List<IPEndPoint>();
        public ILicenseAbilities License = new ILicenseAbilities(false, 0, "", false);

        /// <summary>
        /// The site of this process; each file is read once, so every client sees the same server.
        /// </summary>
        public static Site Load()
        {
            string path = Environment.GetEnvironmentVariable("GALRAREL_SITE")
                ?? Path.Combine(Path.GetDirectoryName(typeof(Site).Assembly.Location), "site.ini");
            path = Path.GetFullPath(path);
            lock (s_sites)
            {
                if (!s_sites.TryGetValue(path, out Site site))
                {
                    site = new Site(File.ReadAllLines(path));
                    s_sites[path] = site;
                }
                return site;
            }
        }

        private Site(string[] lines)
        {
            foreach (string line in lines.Select(l => l.Trim()).Where(l => l.Length > 0 && !l.StartsWith("#")))
            {
                int eq = line.IndexOf('=');
                string key = line.Substring(0, eq).Trim();
                string value = line.Substring(eq + 1).Trim();
                string[] parts = value.Split('|').Select(p => p.Trim()).ToArray();
                switch (key)
                {
                    case "name": Name = value; break;
                    case "uuid": Uuid = value; break;
                    case "host": Address = IPAddress.Parse(value); break;
                    case "port": Port = ushort.Parse(value); break;
                    case "version": Version = Version.Parse(value); break;
                    case "user":
                        string[] user = value.Split(new[] { ' ' }, 2);
                        Users[user[0]] = user[1];
                        break;
                    case "camera":
                        string[] size = parts[2].Split('x');
                        Devices.Add(new IDevice(new IEntityCamera(parts[0], parts[1], Uuid,
                            new System.Drawing.Size(int.Parse(size[0]), int.Parse(size[1])), parts[3] == "ptz",
                            DateTime.Parse(parts[4], CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal))));
                        break;
                    case "alarm": Alarms.Add(new IAlarm(parts[0], parts[1], parts[2] == "on")); break;
                    case "licence":
                        License = new ILicenseAbilities(parts[0] == "valid", uint.Parse(parts[1]), parts[2], parts[3] == "gateway");
                        break;
                    case "endpoint":
                        int colon = value.LastIndexOf(':');
                        Endpoints.Add(new IPEndPoint(IPAddress.Parse(value.Substring(0, colon)), int.Parse(value.Substring(colon + 1))));
                        break;
                }
            }
        }

        /// <summary>
        /// True when host (a name or an address) and port reach this site.
        /// </summary>
        public bool Serves(string host, ushort port)
        {
            if (port != Port || string.IsNullOrEmpty(host))
            {
                return false;
            }
            try
            {
                return Dns.GetHostAddresses(host).Contains(Address);
            }
            catch (System.Net.Sockets.SocketException)
            {
                return false;
            }
        }
    }
}
