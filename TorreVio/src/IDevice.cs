using System.Collections.Generic;

namespace TorreVio {
    // ReSharper disable once InconsistentNaming
    public interface IDevice {
        /// <summary>
        /// The device's parts: its camera first, then its PTZ head where it has one.
        /// </summary>
        List<IEntity> Entities { get; }
    }
}
