/*
 * Wraps a native transaction line behind ITransactionLine, reading its text and timestamp from the
 * owned native object on each access. Disposal follows the same pattern as LoginExInfo and
 * releases the Owl.NativeOwner only when disposing is true.
 */
namespace TorreVio
{
    using System;
    using System.Runtime.ExceptionServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// TorreVio implementation of <see cref="ITransactionLine"/>.
    /// </summary>
    internal class TransactionLine : ITransactionLine, IDisposable
    {
        /// <summary>
        /// Protected so derived classes can reach the native object. It is readonly and set once by
        /// the constructor.
        /// </summary>
        protected readonly Owl.NativeOwner<Galrarel.ITransactionLine> m_pNativeTransactionLine;

        public TransactionLine(Galrarel.ITransactionLine pNative)
        {
            m_pNativeTransactionLine = new Owl.NativeOwner<Galrarel.ITransactionLine>(pNative);
        }

        public virtual string Text => m_pNativeTransactionLine.GetRef().Text;

        public virtual DateTime Timestamp => m_pNativeTransactionLine.GetRef().Timestamp;

        private void ReleaseManaged()
        {
        }

        private void ReleaseNative()
        {
        }

        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                try
                {
                    this.ReleaseManaged();
                }
                finally
                {
                    // Runs in finally so the native owner is released even when ReleaseManaged
                    // throws.
                    this.m_pNativeTransactionLine.Dispose();
                }
            }
            else
            {
                this.ReleaseNative();
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
