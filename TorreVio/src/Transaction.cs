/*
 * Wraps a native transaction as an ITransaction, and the constructor takes the native pointer into
 * a NativeOwner. Properties read the native object each time they are accessed. Lines wraps every
 * native line in a new TransactionLine on each read. Dispose(true) releases the owned handle.
 */
using System;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace TorreVio
{
    internal class Transaction : ITransaction, IDisposable
    {
        /// <summary>
        /// pNative is handed to a NativeOwner, and Dispose(true) later disposes it.
        /// </summary>
        public Transaction(Galrarel.ITransaction pNative)
        {
            m_pNativeTransaction = new Owl.NativeOwner<Galrarel.ITransaction>(pNative);
        }

        public virtual uint TransactionId => m_pNativeTransaction.GetRef().TransactionId;

        public virtual string TextSourceId => m_pNativeTransaction.GetRef().TextSourceId;

        public virtual string TextSourceName => m_pNativeTransaction.GetRef().TextSourceName;

        public virtual DateTime TransactionStart => m_pNativeTransaction.GetRef().TransactionStart;

        public virtual DateTime TransactionEnd => m_pNativeTransaction.GetRef().TransactionEnd;

        public virtual List<ITransactionLine> Lines
        {
            get
            {
                // Each read builds a new list of new TransactionLine wrappers, one per native line
                // and in the native order. An empty native collection yields an empty list.
                List<ITransactionLine> result = new List<ITransactionLine>();
                foreach (Galrarel.ITransactionLine line in m_pNativeTransaction.GetRef().Lines)
                {
                    result.Add(new TransactionLine(line));
                }
                return result;
            }
        }

        private void ReleaseManaged()
        {
        }

        private void ReleaseUnmanaged()
        {
        }

        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                // The native transaction handle is disposed even if ReleaseManaged throws.
                try
                {
                    ReleaseManaged();
                }
                finally
                {
                    m_pNativeTransaction.Dispose();
                }
                return;
            }
            // With disposing false, the native handle is left untouched and only ReleaseUnmanaged
            // runs.
            ReleaseUnmanaged();
        }

        public void Dispose()
        {
            // Passing true selects the branch that disposes m_pNativeTransaction.
            Dispose(true);
            // No finalization is needed after Dispose(true).
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// The field is protected so derived types can reach the native transaction. It is assigned
        /// once, in the constructor.
        /// </summary>
        protected readonly Owl.NativeOwner<Galrarel.ITransaction> m_pNativeTransaction;
    }
}
