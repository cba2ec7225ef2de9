/*
 * Wraps a native layout pointer together with a list of managed cells, exposes the cells through
 * ICell, and follows the dispose pattern. Both disposal paths end in ReleaseNative, because
 * ReleaseManaged only forwards to it.
 */
namespace TorreVio
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.ExceptionServices;
    using System.Runtime.InteropServices;

    internal partial class Layout : ILayout, IDisposable
    {
        private unsafe LayoutNativeImpl* m_pNativeImpl;
        private List<Cell> m_cells;

        private void ReleaseManaged() => this.ReleaseNative();

        public virtual List<ICell> Cells
        {
            get
            {
                // Each get builds a fresh list, so callers can add or remove entries without
                // changing m_cells, while the Cell objects themselves stay shared.
                List<ICell> result = new List<ICell>();
                foreach (Cell cell in this.m_cells)
                {
                    result.Add(cell);
                }

                return result;
            }
        }

        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                this.ReleaseManaged();
                return;
            }

            this.ReleaseNative();
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
