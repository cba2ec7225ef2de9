/*
 * Extends a saved panel with a device uuid, a StreamMode of Live or Playback, and a panel region.
 * This interface and ISavedPanel are both marked Obsolete, so any use warns with CS0618.
 */
using System;

namespace TorreVio {
    // ReSharper disable once InconsistentNaming

#pragma warning disable CS0618 // Type or member is obsolete
    [Obsolete("Undocumented feature, do not use")]
#pragma warning restore CS0618 // Type or member is obsolete
    public interface ISavedImagePanel : ISavedPanel {
        string DeviceUuid { get; }
        StreamMode Mode { get; }
        PanelRoi Roi { get; }
    }
}
