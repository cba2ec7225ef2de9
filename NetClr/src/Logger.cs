/*
 * Prefixes each message with the source name and a colon, so name "Http" with message "timeout" is
 * traced as "Http: timeout".
 */
using System.Diagnostics;

namespace EagleClr
{
    /// <summary>
    /// Writes a named source's messages through System.Diagnostics.Trace.
    /// </summary>
    public class Logger
    {
        #region Data Members
        private readonly string m_name;
        #endregion

        #region Constructors
        public Logger(
            string name
            )
        {
            m_name = name;
        }
        #endregion

        #region Interface Methods
        public void Error(
            string message
            )
        {
            // Written at error level to whatever trace listeners are configured.
            Trace.TraceError(m_name + ": " + message);
        }
        #endregion
    }
}
