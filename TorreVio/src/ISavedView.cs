/*
 * Describes a saved view by its id, name and logical id, together with its grid layout and its
 * saved panels. It supports looking up a panel by uuid and raises InfoChanged. The interface, and
 * the ILayout and ISavedPanel types it returns, are all marked Obsolete.
 */
using System;
using System.Collections.Generic;

namespace TorreVio {
    // ReSharper disable once InconsistentNaming

#pragma warning disable CS0618 // Type or member is obsolete
    [Obsolete("Undocumented feature, do not use")]
#pragma warning restore CS0618 // Type or member is obsolete
    public interface ISavedView {
        event VoidHandler InfoChanged;
        string SavedViewId { get; }
        string Name { get; }
        ILayout Layout { get; }
        List<ISavedPanel> SavedPanels { get; }
        ISavedPanel GetSavedPanelById(string SavedPanelUuid);
        uint LogicalId { get; }
    }
}
