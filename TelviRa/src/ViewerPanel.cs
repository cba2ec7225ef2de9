/*
 * Hosts an image panel that stays hidden until streaming begins, then shows a stream window and
 * sizes it to fill the parent or a given size. BeginStreaming stores the camera, its controlling
 * PTZ, the window and the group. It then hands the window to the image panel, enables the window,
 * starts the group playing and lays out. EndStreaming only drops the stored references. A mouse-up
 * on the image panel is raised again as this panel's own mouse-up.
 */
using System;
using System.Windows.Forms;
using TorreVio;

namespace TelviRa
{
    class ViewerPanel : Panel
    {
        private ImagePanel m_imagePanel;

        private IEntityCamera m_entityCamera;
        private IEntityPtz m_entityPtz;
        private IStreamWindow m_streamWindow;
        private IStreamGroup m_streamGroup;

        private FormWindowState m_originalState;

        public ViewerPanel()
        {
            // Double buffering, together with user painting done only in WM_PAINT, cuts flicker
            // when the panel is invalidated.
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);

            m_imagePanel = new ImagePanel();
            m_imagePanel.Visible = false;
            m_imagePanel.DefaultMouseAction = ImagePanelMouseAction.None;
            m_imagePanel.MouseUp += M_imagePanel_MouseUp;

            Controls.Add(m_imagePanel);

            this.AutoSize = true;
        }

        private void M_imagePanel_MouseUp(object sender, MouseEventArgs e)
        {
            // Because the child covers this panel, forwarding lets handlers attached here still
            // see clicks that land on the image.
            this.OnMouseUp(e);
        }

        public void BeginStreaming(IEntityCamera camera, IStreamWindow streamWindow, IStreamGroup streamGroup, DateTime startTime, DateTime endTime)
        {
            m_entityCamera = camera;
            m_entityPtz = camera.GetControllingPtz();
            m_streamWindow = streamWindow;
            m_streamGroup = streamGroup;

            m_imagePanel.StreamWindow = m_streamWindow;
            m_imagePanel.Visible = true;
            m_streamWindow.Enable = true;
            m_streamGroup.Play();

            DoLayout_();
        }

        public void EndStreaming()
        {
            m_entityCamera = null;
            m_entityPtz = null;
            m_streamWindow = null;
            m_streamGroup = null;
        }

        internal void DoLayout_()
        {
            m_imagePanel.Location = new System.Drawing.Point(0, 0);
            // A parent is required here, since reading Parent.Width with no parent throws; the
            // image panel takes the parent's full width and height.
            m_imagePanel.Size = new System.Drawing.Size(this.Parent.Width, this.Parent.Height);

            if (!m_imagePanel.Visible)
            {
                Invalidate();
            }
        }

        internal void DoLayout_(double width, double height)
        {
            m_imagePanel.Location = new System.Drawing.Point(0, 0);
            // Convert.ToInt32 rounds halves to even, so a width of 640.5 becomes 640 and 641.5
            // becomes 642.
            m_imagePanel.Size = new System.Drawing.Size(Convert.ToInt32(width), Convert.ToInt32(height));

            if (!m_imagePanel.Visible)
            {
                Invalidate();
            }
        }

    }
}
