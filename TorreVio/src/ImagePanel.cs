using System.Drawing;
using System.Windows.Forms;

namespace TorreVio {
    /// <summary>
    /// Windows Forms control that shows a stream window. A click applies DefaultMouseAction at the
    /// clicked point of the image: Pan centres the image there, ZoomIn and ZoomOut zoom around it,
    /// None does nothing.
    /// </summary>
    public class ImagePanel : Control {
        private IStreamWindow m_streamWindow;

        public ImagePanel() {
            // The stream paints every pixel, so the control draws no background of its own.
            SetStyle(ControlStyles.Opaque | ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint, true);
        }

        public ImagePanelMouseAction DefaultMouseAction { get; set; }

        /// <summary>
        /// Setting it makes the stream draw into this control.
        /// </summary>
        public IStreamWindow StreamWindow {
            get { return m_streamWindow; }
            set {
                m_streamWindow = value;
                if (value != null) {
                    value.StreamControl = this;
                }
            }
        }

        protected override void OnMouseClick(MouseEventArgs e) {
            base.OnMouseClick(e);
            Rectangle target = m_streamWindow == null ? Rectangle.Empty : m_streamWindow.DisplayTargetRect;
            if (target.Width == 0 || target.Height == 0) {
                return;
            }
            var point = new PointF((float)(e.X - target.X) / target.Width, (float)(e.Y - target.Y) / target.Height);
            switch (DefaultMouseAction) {
                case ImagePanelMouseAction.Pan:
                    m_streamWindow.Move(point);
                    break;
                case ImagePanelMouseAction.ZoomIn:
                    m_streamWindow.ZoomIn(point, 1f);
                    break;
                case ImagePanelMouseAction.ZoomOut:
                    m_streamWindow.ZoomOut(point, 1f);
                    break;
            }
        }
    }
}
