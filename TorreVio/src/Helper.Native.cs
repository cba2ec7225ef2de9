namespace TorreVio
{
    internal partial class Helper
    {
        private static IEvent ConvertEvent_(Galrarel.bv pEvent)
        {
            return pEvent == null ? null : new Event(pEvent);
        }
    }

    /// <summary>
    /// TorreVio implementation of <see cref="IEvent"/> over a native event.
    /// </summary>
    internal class Event : IEvent
    {
        private readonly Galrarel.bv m_pNative;

        public Event(Galrarel.bv pNative)
        {
            m_pNative = pNative;
        }
    }
}
