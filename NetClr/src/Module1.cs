namespace NetClr
{
    /// <summary>
    /// The native calls that HttpMessage.HttpVersion makes: eoi converts the version to the native
    /// value, fei gets the part of a native message that holds it, fdy sets it there.
    /// </summary>
    internal static class Module1
    {
        internal static Eagle.HttpStartLine fei(Eagle.HttpMessage pMessage)
        {
            return pMessage.StartLine;
        }

        internal static void fdy(Eagle.HttpStartLine pStartLine, Eagle.HttpVersion version)
        {
            pStartLine.Version = version;
        }

        internal static Eagle.HttpVersion eoi(HttpVersion version)
        {
            return version == HttpVersion.HTTP_VERSION_1_0 ? Eagle.HttpVersion.Http10 : Eagle.HttpVersion.Http11;
        }
    }
}
