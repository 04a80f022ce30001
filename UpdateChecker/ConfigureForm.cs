/*
 * A fixed dialog that loads the proxy settings from the registry, writes them back on Save, and on
 * Check Now saves first, asks for credentials when the saved settings need them, then shows the
 * result of a visible check. The version and bitness passed in are kept just for that check.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace UpdateChecker
{
	/// <summary>
	/// Edits and saves the proxy settings, and can check for updates straight away
	/// </summary>
	public class ConfigureForm : System.Windows.Forms.Form
	{
		private string _version;
		private bool _is_32_bit;
		System.Windows.Forms.RadioButton no_proxy_button;
		System.Windows.Forms.RadioButton proxy_button;
		System.Windows.Forms.TextBox address_box;
		System.Windows.Forms.NumericUpDown port_box;
		System.Windows.Forms.CheckBox credentials_box;

		public ConfigureForm(string version, bool is_32_bit)
		{
			_version = version;
			_is_32_bit = is_32_bit;
			this.Text = "Configure the oblazo Update Checker";
			this.ClientSize = new Size(360, 170);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.StartPosition = FormStartPosition.CenterScreen;

			ProxyDetails proxy = Checker.get_proxy();
			// NOPROXY is the address that means a direct connection, the same test
			// build_http_connection makes.
			bool uses_proxy = proxy.Address != "NOPROXY";
			no_proxy_button = new RadioButton { Name = "no_proxy_button", Text = "Connect directly (no proxy)", Location = new Point(12, 12), Width = 330, Checked = !uses_proxy };
			proxy_button = new RadioButton { Name = "proxy_button", Text = "Use a proxy server:", Location = new Point(12, 38), Width = 330, Checked = uses_proxy };
			address_box = new TextBox { Name = "address_box", Location = new Point(32, 66), Width = 220, Text = uses_proxy ? proxy.Address : "" };
			// Setting Value throws if the saved port lies outside 1 to 65535.
			port_box = new NumericUpDown { Name = "port_box", Location = new Point(262, 66), Width = 86, Minimum = 1, Maximum = 65535, Value = proxy.Port };
			// uses_credentials reads the registry again and is false whenever no proxy address is
			// saved.
			credentials_box = new CheckBox { Name = "credentials_box", Text = "The proxy needs a user name and password", Location = new Point(32, 94), Width = 316, Checked = Checker.uses_credentials() };
			Button button_save = new Button { Name = "button_save", Text = "Save", Location = new Point(111, 135) };
			button_save.Click += (sender, e) => save();
			Button button_check = new Button { Name = "button_check", Text = "Check Now", Location = new Point(192, 135) };
			button_check.Click += new EventHandler(button_check_Click);
			Button button_close = new Button { Text = "Close", Location = new Point(273, 135) };
			button_close.Click += (sender, e) => this.Close();
			this.Controls.AddRange(new Control[] { no_proxy_button, proxy_button, address_box, port_box, credentials_box, button_save, button_check, button_close });
		}

		private void save()
		{
			// Choosing a proxy but leaving the address blank counts as no proxy: an empty address
			// is saved and credentials are turned off, so get_proxy later treats it as direct. The
			// port is saved either way.
			bool uses_proxy = proxy_button.Checked && address_box.Text.Trim() != "";
			Checker.save_settings(uses_proxy ? address_box.Text.Trim() : "", (int)port_box.Value, uses_proxy && credentials_box.Checked);
		}

		private void button_check_Click(object sender, EventArgs e)
		{
			// Saving first makes the check use what is on screen, since get_proxy reads the
			// settings back from the registry.
			save();
			ProxyDetails proxy = Checker.get_proxy();
			if ( Checker.uses_credentials() )
			{
				// The dialog sets the credentials on this same proxy object, which the check then
				// uses; cancelling leaves them unset.
				new CredentialsForm(proxy).ShowDialog(this);
			}
			Checker.visible_check(_version, proxy, _is_32_bit).ShowDialog(this);
		}
	}
}
