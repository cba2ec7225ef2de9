/*
 * Presents a native transactions query result as IQueryResultTransactions. Results copies the
 * native transaction list into a new managed list, wrapping every entry in a Transaction. Dispose
 * runs the managed cleanup step first and then releases the owner wrapper of the native object.
 */
using System;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace TorreVio
{
    internal class QueryResultTransactions : IQueryResultTransactions, IDisposable
    {
        private readonly Owl.NativeOwner<Galrarel.IQueryResultTransactions> m_pNativeQueryResult;

        private void ReleaseManagedResources()
        {
        }

        private void ReleaseNativeResources()
        {
        }

        #region IQueryResultTransactions members

        public virtual QueryResultType Type
        {
            get { return QueryResultType.Transactions; }
        }

        /// <summary>
        /// Each get reads the native results again and returns a separate list. With no native
        /// transactions, the list is empty.
        /// </summary>
        public virtual List<ITransaction> Results
        {
            get
            {
                List<ITransaction> result = new List<ITransaction>();
                foreach (Galrarel.ITransaction transaction in m_pNativeQueryResult.GetRef().Results)
                {
                    result.Add(new Transaction(transaction));
                }
                return result;
            }
        }

        #endregion // IQueryResultTransactions members

        #region IDisposable members

        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // Only the disposing path touches the native owner. The false path, meant for process
            // exit, runs just the native release step.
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
            // Called after Dispose(true), so the object is not finalized once its native owner is
            // freed.
            GC.SuppressFinalize(this);
        }

        #endregion // IDisposable members
    }
}
