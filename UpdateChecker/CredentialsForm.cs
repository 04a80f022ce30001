/*
 * A modal dialog that asks for the proxy's user name and password and sets them on the
 * ProxyDetails it is given; the caller keeps that object and uses it after the dialog closes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace UpdateChecker
{
	/// <summary>
	/// Asks the user name and password of the proxy and sets them on it
	/// </summary>
	public class CredentialsForm : System.Windows.Forms.Form
	{
		private ProxyDetails _proxy;
		System.Windows.Forms.TextBox user_box;
		System.Windows.Forms.TextBox password_box;

		public CredentialsForm(ProxyDetails proxy)
		{
			_proxy = proxy;
			this.Text = "Proxy credentials";
			this.ClientSize = new Size(320, 130);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.StartPosition = FormStartPosition.CenterScreen;

			// The user name starts from what the proxy already holds; the password box always
			// starts empty.
			user_box = new TextBox { Name = "user_box", Location = new Point(100, 40), Width = 208, Text = proxy.UserName };
			password_box = new TextBox { Name = "password_box", Location = new Point(100, 68), Width = 208, PasswordChar = '*' };
			Button button_ok = new Button { Name = "button_ok", Text = "OK", Location = new Point(152, 98) };
			button_ok.Click += new EventHandler(button_ok_Click);
			Button button_cancel = new Button { Text = "Cancel", Location = new Point(233, 98), DialogResult = DialogResult.Cancel };
			this.Controls.AddRange(new Control[] {
				new Label { Text = "The proxy " + proxy.Address + ":" + proxy.Port + " needs a user name and password.", Location = new Point(12, 8), Size = new Size(296, 30) },
				new Label { Text = "User name:", Location = new Point(12, 43), Width = 85 }, user_box,
				new Label { Text = "Password:", Location = new Point(12, 71), Width = 85 }, password_box,
				button_ok, button_cancel });
			// Enter presses OK and Esc presses Cancel; Cancel closes without touching the proxy.
			this.AcceptButton = button_ok;
			this.CancelButton = button_cancel;
		}

		private void button_ok_Click(object sender, EventArgs e)
		{
			// This changes the caller's proxy object itself, so the next connection built from it
			// uses these credentials.
			_proxy.SetCredentials(user_box.Text, password_box.Text);
			this.DialogResult = DialogResult.OK;
			this.Close();
		}
	}
}
