/*
 * Exposes SMTP settings held by a native settings object. Each property fetches its value afresh
 * through the owner wrapper's GetRef on every read, and nothing is cached on the managed side.
 * Dispose(true) runs the empty ReleaseManaged and then disposes the wrapper. Dispose(false) calls
 * only the empty ReleaseNative.
 */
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
        /// <summary>
        /// Being readonly, this one owner serves every property, and it is the only thing
        /// Dispose(true) releases.
        /// </summary>
        private readonly Owl.NativeOwner<Galrarel.ISmtpSettings> m_pNativeSmtpSettings;

        public virtual string ServerAddress => m_pNativeSmtpSettings.GetRef().ServerAddress;

        public virtual string Username => m_pNativeSmtpSettings.GetRef().Username;

        public virtual string Password => m_pNativeSmtpSettings.GetRef().Password;

        public virtual string SenderAddress => m_pNativeSmtpSettings.GetRef().SenderAddress;

        public virtual string SenderName => m_pNativeSmtpSettings.GetRef().SenderName;

        /// <summary>
        /// The timeout and the port are unsigned, so a negative value cannot be represented.
        /// </summary>
        public virtual uint TimeoutPeriod => m_pNativeSmtpSettings.GetRef().TimeoutPeriod;

        public virtual uint ServerPort => m_pNativeSmtpSettings.GetRef().ServerPort;

        public virtual bool NeedsAuthentication => m_pNativeSmtpSettings.GetRef().NeedsAuthentication;

        public virtual bool UsesSSL => m_pNativeSmtpSettings.GetRef().UsesSSL;

        /// <summary>
        /// Both release hooks are empty, so disposal does real work only in the true branch.
        /// </summary>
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
