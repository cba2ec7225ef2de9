namespace TorreVio
{
    internal partial class Helper
    {
        private static IEvent ConvertEvent_(Galrarel.IEvent pEvent)
        {
            return pEvent == null ? null : new Event(pEvent);
        }
    }

    /// <summary>
    /// TorreVio implementation of <see cref="IEvent"/> over a native event.
    /// </summary>
    internal class Event : IEvent
    {
        private readonly Galrarel.IEvent m_pNative;

        public Event(Galrarel.IEvent pNative)
        {
            m_pNative = pNative;
        }
    }
}
