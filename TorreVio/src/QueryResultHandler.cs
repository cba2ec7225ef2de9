/*
 * Callback that receives one query result together with the query's state at that point; it is the
 * type of IQuery.ResultReceived.
 */
namespace TorreVio {
    public delegate void QueryResultHandler(IQueryResult result, QueryState queryState);
}
