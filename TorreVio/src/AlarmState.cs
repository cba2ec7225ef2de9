namespace TorreVio {
    /// <summary>
    /// Passed to and from the server by value; no value is named on this side.
    /// </summary>
    public enum AlarmState {}
}
