/*
 * Kinds of search a query runs: all events, events filtered by start time, type, category, device
 * id or active state, recording events, or transactions.
 */
namespace TorreVio {
    public enum QuerySearch {
        Unknown,
        EventsAll,
        EventsStartTime,
        EventsType,
        EventsCategory,
        EventsDeviceId,
        EventsActive,
        RecordingEvents,
        Transactions,
    }
}
