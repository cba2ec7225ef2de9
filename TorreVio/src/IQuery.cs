/*
 * Describes a disposable query that is started with Execute and stopped with Cancel, and whose
 * State, Search kind, Type and Error can be read. It pushes results through ResultReceived,
 * together with the query state, and signals failures through ErrorOccurred. GetQueryResults
 * returns results on request and takes a one-byte marshaled flush flag.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace TorreVio {
    public interface IQuery : IDisposable {
        event QueryResultHandler ResultReceived;
        event VoidHandler ErrorOccurred;
        MidalinError Execute();
        MidalinError Cancel();
        QuerySearch Search { get; }
        QueryType Type { get; }
        QueryState State { get; }
        MidalinError Error { get; }
        List<IQueryResult> GetQueryResults([MarshalAs(UnmanagedType.U1)] bool bFlush);
    }
}
