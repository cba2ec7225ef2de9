/*
 * Native half of a query: Execute, Cancel, Search and Type go through the native query held in
 * m_pNativeImpl, and results reach subscribers through raise_ResultReceived.
 */
namespace TorreVio
{
    internal partial class Query
    {
        protected virtual void raise_ResultReceived(IQueryResult results, QueryState queryState)
        {
            // Copied to a local, so an unsubscribe between the null check and the call cannot
            // leave it null.
            QueryResultHandler resultReceived = m_resultReceived;
            if (resultReceived != null)
            {
                resultReceived(results, queryState);
            }
        }

        public virtual unsafe MidalinError Execute()
        {
            return Helper.ToMidalinError(m_pNativeImpl->Query.Execute());
        }

        public virtual unsafe MidalinError Cancel()
        {
            return Helper.ToMidalinError(m_pNativeImpl->Query.Cancel());
        }

        public virtual unsafe QuerySearch Search => Helper.ToQuerySearch(m_pNativeImpl->Query.Search);

        public virtual unsafe QueryType Type => Helper.ToQueryType(m_pNativeImpl->Query.Type);

        /// <summary>
        /// Leaves the native query's callback and frees the native half.
        /// </summary>
        private unsafe void DisposeUnmanaged()
        {
            if (m_pNativeImpl != null)
            {
                // The callback is cleared before the block is freed; the null check makes a second
                // call do nothing.
                m_pNativeImpl->Query.SetCallback(null);
                NativeImpl.Delete(ref m_pNativeImpl);
            }
        }
    }
}
