using System.Drawing;

namespace TorreVio {
    // ReSharper disable once InconsistentNaming
    public interface IEntityCamera : IEntity {
        /// <summary>
        /// Size of the camera's images in pixels.
        /// </summary>
        Size DefaultImageSize { get; }
        /// <summary>
        /// The PTZ head that moves this camera, or null when it has none.
        /// </summary>
        IEntityPtz GetControllingPtz();
    }
}
