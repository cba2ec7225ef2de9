/*
 * Describes a saved panel by its uuid, description and position, and by a SavedPanelType of Empty
 * or Image. The Obsolete attribute makes any use raise warning CS0618.
 */
using System;

namespace TorreVio {
    // ReSharper disable once InconsistentNaming

#pragma warning disable CS0618 // Type or member is obsolete
    [Obsolete("Undocumented feature, do not use")]
#pragma warning restore CS0618 // Type or member is obsolete
    public interface ISavedPanel {
        string Uuid { get; }
        string Description { get; }
        SavedPanelType Type { get; }
        uint Position { get; }
    }
}
