using System.Runtime.InteropServices;

namespace TorreVio {
    // ReSharper disable once InconsistentNaming
    public interface IEntityPtz : IEntity {
        /// <summary>
        /// Moves keep going until the matching Stop; speed runs from 0 to 1.
        /// </summary>
        MidalinError MovePanTilt(PanTiltDirection direction, float speed);
        MidalinError StopPanTilt();
        MidalinError MoveZoom([MarshalAs(UnmanagedType.U1)] bool zoomIn);
        MidalinError StopZoom();
    }
}
