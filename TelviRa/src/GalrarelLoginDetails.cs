using System.Collections.Generic;

namespace TelviRa
{
    // Holds login details for a single Galrarel server
    public sealed class GalrarelLoginDetails
    {
        public string Username { get; set; }
        public string Password { get; set; }
        public string ServerHost { get; set; }
        /// <summary>
        /// Null means no port was entered; Login then fills in the control center's default NVR
        /// port.
        /// </summary>
        public int? Port { get; set; }

        // Holds all Galrarel server login details - will be saved in the host application's credentials store
        public class CredentialsList
        {
            /// <summary>
            /// Starts empty so a fresh list can be added to at once; a deserialized list with no
            /// "UserCredentials" entry keeps this empty list.
            /// </summary>
            public List<GalrarelLoginDetails> UserCredentials { get; set; } = new List<GalrarelLoginDetails>();
        }
    }
}
