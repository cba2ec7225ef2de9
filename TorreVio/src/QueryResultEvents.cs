/*
 * Turns a native events query result into managed IQueryResultEvents data. Each read of Results
 * walks the native list of Result_t pairs and converts the original and linked event of every pair
 * through Helper.Convert. The converted pairs are collected in a new list. Disposing releases the
 * owner wrapper that holds the native object.
 */
using System;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace TorreVio
{
    internal class QueryResultEvents : IQueryResultEvents, IDisposable
    {
        private readonly Owl.NativeOwner<Galrarel.IQueryResultEvents> m_pNativeQueryResult;

        private void ReleaseManagedResources()
        {
        }

        private void ReleaseNativeResources()
        {
        }

        #region IQueryResultEvents members

        public virtual QueryResultType Type
        {
            get { return QueryResultType.Events; }
        }

        /// <summary>
        /// Each get reads the native results again and returns a new list. An empty native result
        /// gives an empty list.
        /// </summary>
        public virtual List<IQueryResultEvents.Result> Results
        {
            get
            {
                List<IQueryResultEvents.Result> result = new List<IQueryResultEvents.Result>();
                foreach (Galrarel.IQueryResultEvents.Result_t item in m_pNativeQueryResult.GetRef().Results)
                {
                    // The local is never initialized as a whole, so both fields must be assigned
                    // before it can be added to the list. Any field added to Result would have to
                    // be set here as well.
                    IQueryResultEvents.Result converted;
                    converted.originalEvent = Helper.Convert(item.originalEvent);
                    converted.linkedEvent = Helper.Convert(item.linkedEvent);
                    result.Add(converted);
                }
                return result;
            }
        }

        #endregion // IQueryResultEvents members

        #region IDisposable members

        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                try
                {
                    // Call cleanup code that is safe when AppDomain.ProcessExit has not
                    // been raised.
                    ReleaseManagedResources();
                }
                finally
                {
                    m_pNativeQueryResult.Dispose();
                }
            }
            else
            {
                // AppDomain.ProcessExit has been raised, so don't call any code that
                // uses locks.
                ReleaseNativeResources();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            // Prevents a later finalizer run, because the native object has already been released.
            GC.SuppressFinalize(this);
        }

        #endregion // IDisposable members
    }
}
