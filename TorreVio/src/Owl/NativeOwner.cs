using System;

namespace Owl
{
    /// <summary>
    /// Owns one native object: GetRef returns it and Dispose releases it.
    /// </summary>
    internal class NativeOwner<T>
        : IDisposable where T : class
    {
        private T m_pNative;

        public NativeOwner(T pNative)
        {
            m_pNative = pNative;
        }

        public T GetRef() => m_pNative;

        public void Dispose()
        {
            (m_pNative as IDisposable)?.Dispose();
            m_pNative = null;
        }
    }

    /// <summary>
    /// Owns the native object that a wrapper was made with, and releases it with the wrapper.
    /// </summary>
    internal class Factory : NativeOwner<object>
    {
        public Factory(object pNative) : base(pNative) { }
    }

    internal class NativeFactory : Factory
    {
        public NativeFactory(object pNative) : base(pNative) { }
    }

    internal class aqn : NativeOwner<Galrarel.IEmailMessage>
    {
        public aqn(Galrarel.IEmailMessage pNative) : base(pNative) { }
    }

    internal class avo : NativeOwner<Galrarel.ILoginExInfo>
    {
        public avo(Galrarel.ILoginExInfo pNative) : base(pNative) { }
    }

    internal class asb : NativeOwner<Galrarel.INetworkInterface>
    {
        public asb(Galrarel.INetworkInterface pNative) : base(pNative) { }
    }

    internal class atb : NativeOwner<Galrarel.IQueryResultBookmarks>
    {
        public atb(Galrarel.IQueryResultBookmarks pNative) : base(pNative) { }
    }

    internal class ata : NativeOwner<Galrarel.IQueryResultEvents>
    {
        public ata(Galrarel.IQueryResultEvents pNative) : base(pNative) { }
    }

    internal class atc : NativeOwner<Galrarel.IQueryResultTransactions>
    {
        public atc(Galrarel.IQueryResultTransactions pNative) : base(pNative) { }
    }

    internal class awt : NativeOwner<Galrarel.ISmtpSettings>
    {
        public awt(Galrarel.ISmtpSettings pNative) : base(pNative) { }
    }

    internal class asz : NativeOwner<Galrarel.ITransaction>
    {
        public asz(Galrarel.ITransaction pNative) : base(pNative) { }
    }

    internal class axp : NativeOwner<Galrarel.ITransactionLine>
    {
        public axp(Galrarel.ITransactionLine pNative) : base(pNative) { }
    }

    /// <summary>
    /// Native deleter that an owner of a native pointer calls to free it.
    /// </summary>
    internal struct IAutoNativePtrDeleter
    {
    }

    internal partial class Aligned
    {
        /// <summary>
        /// Lets go of the native mutex and its deleter.
        /// </summary>
        private unsafe void Clear()
        {
            pNative = null;
            m_pDeleter = null;
        }
    }
}
