namespace TorreVio {
    /// <summary>
    /// Result of an SDK call; Success is 0 and every other value is an error (see ErrorHelper).
    /// </summary>
    public enum MidalinError {
        Success,
        Failure,
        InvalidArgument,
        NotFound,
        NotLoggedIn,
        OutOfBounds
    }
}
