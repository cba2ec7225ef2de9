/*
 * Pairs a PTZ preset's name with its numeric index.
 */
using System;

namespace TorreVio {
    public struct PtzPreset {
        public String name;
        public uint index;
    }
}
