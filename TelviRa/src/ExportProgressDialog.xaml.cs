/*
 * Shows export progress in a window whose Cancel button closes it, and records the close in
 * IsClosed, which ExportClip polls to stop the export.
 */
using System;
using System.Windows;

namespace TelviRa
{
    /// <summary>
    /// Interaction logic for ExportProgressDialog.xaml
    /// </summary>
    public partial class ExportProgressDialog : Window
    {
        public bool IsClosed { get; set; }

        public ExportProgressDialog()
        {
            InitializeComponent();

            Closed += OnClosed;
        }

        private void Cancel(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void OnClosed(object sender, EventArgs e)
        {
            IsClosed = true;
        }
    }
}
