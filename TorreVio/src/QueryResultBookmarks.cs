/*
 * Exposes a native bookmark query result through the managed IQueryResultBookmarks interface. The
 * native object is held by an owner wrapper. Each read of Results walks the native result list and
 * wraps every entry in a new Bookmark. Disposing the object releases that owner.
 */
using System;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace TorreVio
{
    internal class QueryResultBookmarks : IQueryResultBookmarks, IDisposable
    {
        private WeakReference m_pwDataStore;
        private readonly Owl.NativeOwner<Galrarel.IQueryResultBookmarks> m_pNativeQueryResult;

        private void ReleaseManagedResources()
        {
        }

        private void ReleaseNativeResources()
        {
        }

        #region IQueryResultBookmarks members

        public virtual QueryResultType Type
        {
            get { return QueryResultType.Bookmarks; }
        }

        /// <summary>
        /// A fresh list is built on every get, so one caller's list is not altered by later reads.
        /// An empty native result gives an empty list, not null.
        /// </summary>
        public virtual List<IBookmark> Results
        {
            get
            {
                List<IBookmark> result = new List<IBookmark>();
                foreach (Galrarel.IBookmark bookmark in m_pNativeQueryResult.GetRef().Results)
                {
                    result.Add(new Bookmark(bookmark));
                }
                return result;
            }
        }

        #endregion // IQueryResultBookmarks members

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
            // Tells the garbage collector to skip finalizing this object, since Dispose(true) has
            // already released the native owner.
            GC.SuppressFinalize(this);
        }

        #endregion // IDisposable members
    }
}
