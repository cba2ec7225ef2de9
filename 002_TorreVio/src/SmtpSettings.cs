namespace TorreVio
{
    using System;
    using System.Runtime.ExceptionServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// TorreVio implementation of <see cref="ISmtpSettings"/>.
    /// </summary>
    internal class SmtpSettings : ISmtpSettings, IDisposable
    {
        private readonly Owl.awt m_pNativeSmtpSettings;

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
                    // Runs in finally so m_pNativeSmtpSettings is disposed even when
                    // ReleaseManaged throws.
                    this.m_pNativeSmtpSettings.Dispose();
                }
            }
            else
            {
                // On the finalizer path the native settings wrapper is not touched; only
                // ReleaseNative runs.
                this.ReleaseNative();
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            // Dispose(true) has already released everything, so finalization is skipped.
            GC.SuppressFinalize(this);
        }
    }
}
