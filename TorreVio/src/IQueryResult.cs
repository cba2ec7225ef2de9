/*
 * Defines query results whose Type, one of three QueryResultType values, selects the shape: a list
 * of bookmarks, a list of transactions, or a list of events, where each event entry pairs an
 * original event with a linked event.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace TorreVio {
    public interface IQueryResult {
        QueryResultType Type { get; }
    }

    public interface IQueryResultBookmarks : IQueryResult {
        List<IBookmark> Results { get; }
    }

    public interface IQueryResultEvents : IQueryResult {
        public struct Result {
            public IEvent originalEvent;
            public IEvent linkedEvent;
        }

        List<Result> Results { get; }
    }

    public interface IQueryResultTransactions : IQueryResult {
        List<ITransaction> Results { get; }
    }
}
