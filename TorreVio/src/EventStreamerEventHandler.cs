namespace TorreVio {
    /// <summary>
    /// Handler for each event that an event streamer delivers.
    /// </summary>
    public delegate void EventStreamerEventHandler(IEvent newEvent);
}
