using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace InstallerCommon
{
	/// <summary>
	/// The wizard: one step at a time, with its title, description and controls; Back, Next, Cancel
	/// </summary>
	public class InstallerForm : Form
	{
		readonly SimpleInstaller _installer;
		int _index;
		Label title_label = new Label { Location = new Point(12, 10), Size = new Size(536, 20), Font = new Font(SystemFonts.DefaultFont, FontStyle.Bold) };
		Label description_label = new Label { Location = new Point(24, 32), Size = new Size(524, 30) };
		Panel page_panel = new Panel { Location = new Point(12, 76), Size = new Size(536, 316) };
		Button back_button = new Button { Name = "back_button", Text = "< Back", Location = new Point(311, 405) };
		Button next_button = new Button { Name = "next_button", Text = "Next >", Location = new Point(392, 405) };
		Button cancel_button = new Button { Name = "cancel_button", Text = "Cancel", Location = new Point(473, 405) };

		public InstallerForm(SimpleInstaller installer)
		{
			_installer = installer;
			Text = InstallerGlobals.InstallerName;
			ClientSize = new Size(560, 440);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			StartPosition = FormStartPosition.CenterScreen;
			var header = new Panel { Location = Point.Empty, Size = new Size(560, 66), BackColor = Color.White };
			header.Controls.AddRange(new Control[] { title_label, description_label });
			Controls.AddRange(new Control[] { header, page_panel, back_button, next_button, cancel_button });
			back_button.Click += (sender, e) => ShowStep(_index - 1);
			next_button.Click += (sender, e) => Next();
			cancel_button.Click += (sender, e) => Close();
			AcceptButton = next_button;
			ShowStep(0);
		}

		/// <summary>
		/// Leaves the step when its fields are valid and shows the next; the last step's button finishes
		/// </summary>
		void Next()
		{
			if (_index == _installer.Steps.Count - 1)
			{
				Close();
			}
			else if (_installer.Steps[_index].Leave())
			{
				ShowStep(_index + 1);
			}
		}

		void ShowStep(int index)
		{
			_index = index;
			InstallerStep step = _installer.Steps[index];
			var controls = new List<Control>();
			string title, description;
			step.BuildGUI(ref controls, out title, out description);
			title_label.Text = _installer.ReplaceVariables(title);
			description_label.Text = _installer.ReplaceVariables(description);
			page_panel.Controls.Clear();
			page_panel.Controls.AddRange(controls.ToArray());
			bool last = index == _installer.Steps.Count - 1;
			back_button.Enabled = index > 0 && !last;
			cancel_button.Enabled = !last;
			next_button.Text = last ? "Finish" : "Next >";
			next_button.Enabled = !last;
			step.Enter();
			next_button.Enabled = true;
		}
	}
}
