using System;
using System.Diagnostics;

namespace TorreVio
{
    /// <summary>
    /// The SDK's trace switch; its level is set in the program's configuration under "Galrarel".
    /// </summary>
    internal static class Logger
    {
        public static readonly TraceSwitch s_galrarelTraceSwitch = new TraceSwitch("Galrarel", "TorreVio SDK tracing", "Warning");
    }

    /// <summary>
    /// How InvokeCounter reports the invoker's queue.
    /// </summary>
    internal static class LoggingHelper
    {
        /// <summary>
        /// Number of recent enqueue and dequeue times kept to work out the rates.
        /// </summary>
        public const int InvokeCountBufferSize = 100;

        /// <summary>
        /// At most one report in this time.
        /// </summary>
        public static readonly TimeSpan ReportingFrequency = TimeSpan.FromSeconds(10);

        /// <summary>
        /// Queue depth from which the report is a warning.
        /// </summary>
        public const ulong InvokeQueueWarningLimit = 1000;
    }
}
