using System;

namespace TorreVio {
    /// <summary>
    /// Entry point of the SDK. Disposing it disposes the control center it created, after which
    /// CreateInstance may be called again.
    /// </summary>
    public class GalrarelSdk : IDisposable {
        private GalrarelControlCenter m_controlCenter;

        public IGalrarelControlCenter CreateInstance(SdkInitParams initParams) {
            m_controlCenter = new GalrarelControlCenter(initParams);
            return m_controlCenter;
        }

        public void Dispose() {
            m_controlCenter?.Dispose();
            m_controlCenter = null;
        }
    }
}
