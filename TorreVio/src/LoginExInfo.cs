/*
 * Exposes a native login result through ILoginExInfo. The native object is held by an
 * Owl.NativeOwner, and each property reads it again through GetRef on every access. Helper turns
 * the native result and authentication type values into this library's LoginResult and
 * AuthenticationType. Dispose(true) releases the owner.
 */
namespace TorreVio
{
    using System;
    using System.Runtime.ExceptionServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// TorreVio implementation of <see cref="ILoginExInfo"/>.
    /// </summary>
    internal class LoginExInfo : ILoginExInfo, IDisposable
    {
        private readonly Owl.NativeOwner<Galrarel.ILoginExInfo> m_pNativeImpl;

        public LoginExInfo(Galrarel.ILoginExInfo pNative)
        {
            // The owner is created once here and never replaced, since the field is readonly.
            m_pNativeImpl = new Owl.NativeOwner<Galrarel.ILoginExInfo>(pNative);
        }

        public Galrarel.ILoginExInfo GetNative() => m_pNativeImpl.GetRef();

        public virtual LoginResult Result => Helper.ToLoginResult(m_pNativeImpl.GetRef().Result);

        public virtual string Nonce => m_pNativeImpl.GetRef().Nonce;

        public virtual AuthenticationType AuthenticationTypes => Helper.ToAuthenticationType(m_pNativeImpl.GetRef().AuthenticationTypes);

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
                    // Sits in finally so the owner is disposed even if ReleaseManaged throws.
                    this.m_pNativeImpl.Dispose();
                }
            }
            else
            {
                // When disposing is false the owner is left untouched and only ReleaseNative runs.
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
