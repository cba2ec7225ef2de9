/*
 * States of a text source, including deleted with its data kept and data present without any
 * configuration.
 */
namespace TorreVio {
    public enum TextSourceState {
        Unknown,
        Enabled,
        Disabled,
        DeletedWithData,
        DataWithoutConfig
    }
}
