// Stand-in for the host program's contract assembly: a camera as the host lists it.
namespace Feenics.Keep.Windows.Contracts.VideoPlayer
{
    public class Camera
    {
        public string CommonName { get; set; }
        public string Id { get; set; }
        public bool IsPTZ { get; set; }
        /// <summary>
        /// The plug-in's own text, kept by the host and handed back with the camera.
        /// </summary>
        public string Metadata { get; set; }
    }
}
