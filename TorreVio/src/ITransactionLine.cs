using System;

namespace TorreVio {
    // ReSharper disable once InconsistentNaming
    public interface ITransactionLine  {
        /// <summary>
        /// One line of text from a transaction and the time it was received.
        /// </summary>
        string Text { get; }
        DateTime Timestamp { get; }
    }
}
