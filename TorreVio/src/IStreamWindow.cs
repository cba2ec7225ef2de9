using System.Windows.Forms;

namespace TorreVio {
    // ReSharper disable once InconsistentNaming
    public interface IStreamWindow : IStream {
        /// <summary>
        /// Write-only; the stream draws its video into this Windows Forms control.
        /// </summary>
        Control StreamControl { set;  }
    }
}
