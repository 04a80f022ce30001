/*
 * Shows one of three messages chosen from a CheckResult, testing the error first, then whether an
 * update is available, and for a new version offers Download, which opens the download dialog with
 * the same version, address and proxy.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace UpdateChecker
{
	/// <summary>
	/// Tells the outcome of a check and, for a new version, offers to download it
	/// </summary>
	public class UpdateForm : System.Windows.Forms.Form
	{
		private CheckResult _result;
		private ProxyDetails _proxy;
		System.Windows.Forms.Label message_label;
		System.Windows.Forms.Button button_download;
		System.Windows.Forms.Button button_close;

		public UpdateForm(CheckResult result, ProxyDetails proxy)
		{
			_result = result;
			_proxy = proxy;
			this.Text = "oblazo Update Checker";
			this.ClientSize = new Size(380, 120);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.StartPosition = FormStartPosition.CenterScreen;

			message_label = new Label { Name = "message_label", Location = new Point(12, 12), Size = new Size(356, 64) };
			if ( result.error )
			{
				message_label.Text = "Unable to check for updates! Please try again later.\n" + result.error_message;
			}
			else if ( result.update_available )
			{
				message_label.Text = "A new version of oblazo Model is available: " + result.version + "\nWould you like to download it now?";
			}
			else
			{
				message_label.Text = "You have the latest version of oblazo Model.";
			}
			// Download stays hidden unless an update exists, and Enter then presses Close instead.
			button_download = new Button { Name = "button_download", Text = "Download", Location = new Point(212, 86), Visible = result.update_available };
			button_download.Click += new EventHandler(button_download_Click);
			button_close = new Button { Name = "button_close", Text = "Close", Location = new Point(293, 86) };
			button_close.Click += (sender, e) => this.Close();
			this.Controls.AddRange(new Control[] { message_label, button_download, button_close });
			this.AcceptButton = result.update_available ? button_download : button_close;
		}

		private void button_download_Click(object sender, EventArgs e)
		{
			DownloadForm frm = new DownloadForm(_result.version, _result.url, _proxy);
			// This window is hidden while the modal download runs and closed afterwards; when it
			// is the window given to Application.Run, closing it also ends the program.
			this.Hide();
			frm.ShowDialog();
			this.Close();
		}
	}
}
