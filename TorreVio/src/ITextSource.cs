/*
 * Describes a text source by its id and name, the recorder and data store reporting it, its
 * validity and its TextSourceState, and raises InfoChanged.
 */
using System.Runtime.InteropServices;

// ReSharper disable once CheckNamespace
namespace TorreVio {
    public interface ITextSource {
        event VoidHandler InfoChanged;
        bool Valid { [return: MarshalAs(UnmanagedType.U1)] get; }
        string ReportingNvrUuid { get; }
        string ReportingDataStoreUuid { get; }
        string TextSourceId { get; }
        string Name { get; }
        TextSourceState State { get; }
    }
}
