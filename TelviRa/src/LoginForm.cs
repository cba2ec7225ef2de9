/*
 * Builds the dialog in code: four labelled text boxes stacked 28 pixels apart, with OK and Cancel
 * closing it through their DialogResult values.
 */
using System.Windows.Forms;

namespace TelviRa
{
    /// <summary>
    /// Asks for the server, its port, the user name and the password; the plug-in reads them after OK.
    /// </summary>
    public class LoginForm : Form
    {
        private readonly TextBox _serverHost = new TextBox { Name = "ServerHostTextBox" };
        private readonly TextBox _port = new TextBox { Name = "PortTextBox" };
        private readonly TextBox _username = new TextBox { Name = "UsernameTextBox" };
        /// <summary>
        /// The box shows the system password character in place of what is typed, but Password
        /// still returns the plain text.
        /// </summary>
        private readonly TextBox _password = new TextBox { Name = "PasswordTextBox", UseSystemPasswordChar = true };

        public LoginForm()
        {
            Text = "Log in to server";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new System.Drawing.Size(300, 160);

            var labels = new[] { "Server", "Port", "User name", "Password" };
            var boxes = new[] { _serverHost, _port, _username, _password };
            // labels and boxes share indexes. Row i puts its label at top 13 + 28·i and its box at
            // 10 + 28·i, so the last row (i = 3) lands at 97 and 94.
            for (int i = 0; i < boxes.Length; i++)
            {
                Controls.Add(new Label { Text = labels[i], Left = 10, Top = 13 + i * 28, Width = 80 });
                boxes[i].SetBounds(95, 10 + i * 28, 195, 20);
                Controls.Add(boxes[i]);
            }

            var ok = new Button { Name = "OkButton", Text = "OK", DialogResult = DialogResult.OK, Left = 134, Top = 125 };
            var cancel = new Button { Name = "CancelButton", Text = "Cancel", DialogResult = DialogResult.Cancel, Left = 215, Top = 125 };
            Controls.Add(ok);
            Controls.Add(cancel);
            // Enter presses OK and Esc presses Cancel.
            AcceptButton = ok;
            CancelButton = cancel;
        }

        public string ServerHost => _serverHost.Text;
        /// <summary>
        /// Empty text gives null. Other text goes to int.Parse, which throws FormatException for
        /// text such as "80a" and does not limit the value to a port range.
        /// </summary>
        public int? Port => _port.Text.Length == 0 ? (int?)null : int.Parse(_port.Text);
        public string Username => _username.Text;
        public string Password => _password.Text;
    }
}
