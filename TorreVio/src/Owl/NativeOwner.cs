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
