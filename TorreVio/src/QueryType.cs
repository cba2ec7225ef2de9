/*
 * Marks a query as regular or continuable, the continuable kind matching IQueryContinuable.
 */
namespace TorreVio {
    public enum QueryType {
        Regular,
        Continuable
    }
}
