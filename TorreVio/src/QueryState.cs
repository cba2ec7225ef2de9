/*
 * Lifecycle of a query: initializing and executing, then completed, cancelled or failed.
 */
namespace TorreVio {
    public enum QueryState {
        Initializing,
        Executing,
        Completed,
        Cancelled,
        Failure
    }
}
