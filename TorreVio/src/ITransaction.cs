/*
 * Describes one transaction from a text source: its numeric id, the source's id and name, its
 * start and end times, and its lines of text, each with a timestamp.
 */
using System;
using System.Collections.Generic;

namespace TorreVio {
    // ReSharper disable once InconsistentNaming
    public interface ITransaction {
        uint TransactionId { get; }
        string TextSourceId { get; }
        string TextSourceName { get; }
        DateTime TransactionStart { get; }
        DateTime TransactionEnd { get; }
        List<ITransactionLine> Lines { get; }
    }
}
