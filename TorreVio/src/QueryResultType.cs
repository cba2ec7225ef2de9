/*
 * Names which result shape an IQueryResult holds: events, transactions or bookmarks.
 */
namespace TorreVio {
    public enum QueryResultType {
        Events,
        Transactions,
        Bookmarks
    }
}
