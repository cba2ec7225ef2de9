using TorreVio;

namespace TelviRa
{
    public partial class GalrarelPlayerPlugin
    {
        /// <summary>
        /// Keeps the image that answers TakeSnapshot's request (its fixed id 100) and lets
        /// TakeSnapshot return; an error result leaves _snapShot null.
        /// </summary>
        private void Requestor_ResultFrameReceived(uint requestId, MidalinError error, IFrame frame)
        {
            if (requestId == 100)
            {
                if (!ErrorHelper.IsError(error))
                {
                    _snapShot = frame.GetAsArray();
                }

                oSignalEvent.Set();
            }

            frame?.Dispose();
        }
    }
}
