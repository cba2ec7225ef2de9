namespace TorreVio {
    /// <summary>
    /// An event recorded by the server, as query results and event streamers deliver it.
    /// </summary>
    public interface IEvent {
    }
}
