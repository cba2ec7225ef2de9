namespace TorreVio
{
    /// <summary>
    /// The licence of an NVR as the server reports it; it is known once the user has logged in.
    /// </summary>
    internal class LicenseAbilities : ILicenseAbilities
    {
        private readonly Galrarel.INvr m_pNvr;

        public LicenseAbilities(Galrarel.INvr pNvr)
        {
            m_pNvr = pNvr;
        }

        public event VoidHandler InfoChanged;

        public void HandleInfoChangedEvent()
        {
            Invoker.BeginInvoke(new VoidHandler(RaiseInfoChangedGuiT_));
        }

        private void RaiseInfoChangedGuiT_() => InfoChanged?.Invoke();

        public bool Valid => m_pNvr.License.Valid;
        public uint Class => m_pNvr.License.Class;
        public string VendorId => m_pNvr.License.VendorId;
        public bool Gateway => m_pNvr.License.Gateway;
    }
}
