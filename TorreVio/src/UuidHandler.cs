/*
 * Callback carrying one uuid string; INvr uses it for AlarmAdd and AlarmRemove.
 */
namespace TorreVio {
    public delegate void UuidHandler(string uuid);
}
