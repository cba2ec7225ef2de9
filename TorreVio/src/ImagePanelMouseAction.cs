/*
 * Lists what a mouse action on an image panel does: nothing, pan, zoom in or zoom out.
 */
namespace TorreVio {
    public enum ImagePanelMouseAction {
        None,
        Pan,
        ZoomIn,
        ZoomOut
    }
}
