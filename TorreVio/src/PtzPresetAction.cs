/*
 * Preset actions: set a preset, clear it, or go to it.
 */
namespace TorreVio {
    public enum PtzPresetAction {
        PresetSet,
        PresetClear,
        PresetGoto
    }
}
