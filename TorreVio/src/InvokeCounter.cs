/*
 * Tracks how many invokes are queued and how fast they arrive and leave, and periodically traces
 * the queue depth with incoming and outgoing rates. Increment and Decrement count entries in and
 * out, and each records a stopwatch timestamp in a bounded newest-first list; Remove takes an
 * entry back without recording a departure. All three take one lock and then call the reporter, so
 * the counter, the lists and the last-report time are only touched under that lock.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;

namespace TorreVio
{
    internal class InvokeCounter : IDisposable
    {
        private readonly object m_object;
        private readonly Stopwatch m_stopwatch;
        private ulong m_outstandingInvokes;
        private LinkedList<long> m_enqueueTimes;
        private LinkedList<long> m_dequeueTimes;
        private DateTime m_lastReportedTime;

        public InvokeCounter()
        {
            m_object = new object();
            m_stopwatch = new Stopwatch();
            m_outstandingInvokes = 0;
            m_enqueueTimes = new LinkedList<long>();
            m_dequeueTimes = new LinkedList<long>();
            m_lastReportedTime = DateTime.MinValue;
        }

        public void Increment()
        {
            Monitor.Enter(m_object);
            {
                // Starting an already running stopwatch has no effect, so timestamps are measured
                // from the first Increment.
                m_stopwatch.Start();
                m_outstandingInvokes++;
                // Newest timestamps sit at the front; once the list exceeds the buffer size the
                // oldest is dropped from the back, so the rate covers only the latest window.
                m_enqueueTimes.AddFirst(m_stopwatch.ElapsedMilliseconds);
                if (m_enqueueTimes.Count > LoggingHelper.InvokeCountBufferSize)
                {
                    m_enqueueTimes.RemoveLast();
                }
                Report_();
            }
            Monitor.Exit(m_object);
        }

        public void Remove()
        {
            Monitor.Enter(m_object);
            {
                m_outstandingInvokes--;
                // Drops the newest arrival timestamp, taking back the sample that the matching
                // Increment added.
                m_enqueueTimes.RemoveFirst();
                Report_();
            }
            Monitor.Exit(m_object);
        }

        public void Decrement()
        {
            Monitor.Enter(m_object);
            {
                m_outstandingInvokes--;
                m_dequeueTimes.AddFirst(m_stopwatch.ElapsedMilliseconds);
                if (m_dequeueTimes.Count > LoggingHelper.InvokeCountBufferSize)
                {
                    m_dequeueTimes.RemoveLast();
                }
                Report_();
            }
            Monitor.Exit(m_object);
        }

        private double EnqueueRate_()
        {
            if (m_enqueueTimes.Count > 1 && m_enqueueTimes.First != null && m_enqueueTimes.Last != null)
            {
                // Entries divided by the window's span: 10 timestamps across 2000 ms give
                // 10*1000/2000 = 5 msgs/s. A span under 1 ms counts as 1 ms.
                double numerator = m_enqueueTimes.Count * 1000.0;
                return numerator / Math.Max(1, m_enqueueTimes.First.Value - m_enqueueTimes.Last.Value);
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Uses the same window arithmetic as the enqueue rate, over departure timestamps; fewer
        /// than two entries give 0.
        /// </summary>
        private double DequeueRate_()
        {
            if (m_dequeueTimes.Count > 1 && m_dequeueTimes.First != null && m_dequeueTimes.Last != null)
            {
                double numerator = m_dequeueTimes.Count * 1000.0;
                return numerator / Math.Max(1, m_dequeueTimes.First.Value - m_dequeueTimes.Last.Value);
            }
            else
            {
                return 0;
            }
        }

        private void Report_()
        {
            // Throttles output to once per reporting interval; the first call always reports
            // because the last time starts at DateTime.MinValue.
            if (DateTime.Now - m_lastReportedTime > LoggingHelper.ReportingFrequency)
            {
                // A depth at or above the warning limit logs at warning level; otherwise the line
                // is written only when verbose tracing is on.
                Trace.WriteLineIf(
                    m_outstandingInvokes >= LoggingHelper.InvokeQueueWarningLimit ? Logger.s_galrarelTraceSwitch.TraceWarning : Logger.s_galrarelTraceSwitch.TraceVerbose,
                    string.Format("Inovker queue depth: {0,5:D5}. Incoming rate: {1,6:f} msgs/s Outgoing rate: {2,6:f} msgs/s", m_outstandingInvokes, EnqueueRate_(), DequeueRate_() )
                );
                m_lastReportedTime = DateTime.Now;
            }
        }

        protected virtual void Dispose(bool disposing)
        {
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

}
