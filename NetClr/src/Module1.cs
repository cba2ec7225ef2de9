/*
 * Small steps for setting a native message's protocol version: read its start line, map the public
 * version to the native one, and store it there.
 */
namespace NetClr
{
    /// <summary>
    /// The native calls that HttpMessage.HttpVersion makes.
    /// </summary>
    internal static class Module1
    {
        internal static Eagle.HttpStartLine GetStartLine(Eagle.HttpMessage pMessage)
        {
            return pMessage.StartLine;
        }

        internal static void SetVersion(Eagle.HttpStartLine pStartLine, Eagle.HttpVersion version)
        {
            pStartLine.Version = version;
        }

        internal static Eagle.HttpVersion ToNativeVersion(HttpVersion version)
        {
            // Any value other than HTTP_VERSION_1_0 maps to Http11.
            return version == HttpVersion.HTTP_VERSION_1_0 ? Eagle.HttpVersion.Http10 : Eagle.HttpVersion.Http11;
        }
    }
}
