/*
 * Shows LoginForm modally and, once it is on screen, types into its text boxes and clicks a named
 * button, then checks the dialog result and the values the form exposes. Membership of the Sdk
 * collection keeps these tests from running in parallel with the other tests in that collection.
 */
using System.Windows.Forms;

using TelviRa;
using Xunit;

namespace BackEnd.Tests
{
	/// <summary>
	/// The plug-in's login dialog, the first step of importing cameras, filled in and closed as a user would.
	/// </summary>
	[Collection("Sdk")]
	public class LoginFormTests
	{
		/// <summary>
		/// Values in typed fill the boxes by position: host, port, user name, then password.
		/// Passing fewer values leaves the later boxes as they were. The typing and the click
		/// happen in the Shown handler because ShowDialog blocks until the click closes the form,
		/// so nothing after it could reach the dialog while it is open.
		/// </summary>
		private static DialogResult Show(LoginForm form, string button, params string[] typed)
		{
			string[] boxes = { "ServerHostTextBox", "PortTextBox", "UsernameTextBox", "PasswordTextBox" };
			form.Shown += (s, e) =>
			{
				for (int i = 0; i < typed.Length; i++)
				{
					form.Controls[boxes[i]].Text = typed[i];
				}
				((Button)form.Controls[button]).PerformClick();
			};
			return form.ShowDialog();
		}

		/// <summary>
		/// "8085" is expected to come back as the number 8085, and an empty port box as a null Port
		/// rather than zero.
		/// </summary>
		[Theory]
		[InlineData("8085", 8085)]
		[InlineData("", null)]
		public void OkGivesWhatWasTypedAndNoPortWhenLeftEmpty(string port, int? expected)
		{
			using (var form = new LoginForm())
			{
				Assert.Equal(DialogResult.OK, Show(form, "OkButton", "127.0.0.1", port, "admin", "secret"));
				Assert.Equal("127.0.0.1", form.ServerHost);
				Assert.Equal(expected, form.Port);
				Assert.Equal("admin", form.Username);
				Assert.Equal("secret", form.Password);
			}
		}

		/// <summary>
		/// Only the host is typed before Cancel. The test checks the dialog result alone.
		/// </summary>
		[Fact]
		public void CancelGivesCancel()
		{
			using (var form = new LoginForm())
			{
				Assert.Equal(DialogResult.Cancel, Show(form, "CancelButton", "127.0.0.1"));
			}
		}
	}
}
