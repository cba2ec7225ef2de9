namespace TorreVio {
    /// <summary>
    /// Tells results of SDK calls apart.
    /// </summary>
    public static class ErrorHelper {
        public static bool IsError(MidalinError error) {
            return error != MidalinError.Success;
        }
    }
}
