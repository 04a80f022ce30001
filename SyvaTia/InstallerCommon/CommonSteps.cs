using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace InstallerCommon.CommonSteps.ComponentSelection
{
	/// <summary>
	/// Ticks the package's components to install; all are ticked at first
	/// </summary>
	public class ComponentSelectionStep : InstallerStep
	{
		readonly List<Component> _components;
		readonly CheckedListBox _list = new CheckedListBox { Name = "components_list", Dock = DockStyle.Fill, CheckOnClick = true };

		public ComponentSelectionStep()
			: base("ComponentSelection")
		{
			_components = SimpleInstaller.ListComponents(InstallerGlobals.ArchiveFile);
			foreach (Component component in _components)
			{
				_list.Items.Add(string.Format(new FileSizeFormatProvider(), "{0} ({1:fs})", component.Name, component.Size), true);
			}
			InstallerGlobals.SelectedComponents = _components.ToList();
			_target = this;
		}

		public override void BuildGUI(ref List<Control> controls, out string title, out string description)
		{
			title = "Select Components";
			description = "Tick the components you would like to install";
			controls.Add(_list);
		}

		[InstallerField(Name = "Components", Validator = "ValidateSelection")]
		public string Components
		{
			get { return string.Join(", ", InstallerGlobals.SelectedComponents.Select(c => c.Name)); }
		}

		public bool ValidateSelection()
		{
			InstallerGlobals.SelectedComponents = _components.Where((c, i) => _list.GetItemChecked(i)).ToList();
			if (InstallerGlobals.SelectedComponents.Count > 0)
			{
				return true;
			}
			MessageBox.Show("Please tick at least one component!", InstallerGlobals.InstallerName, MessageBoxButtons.OK, MessageBoxIcon.Information);
			return false;
		}
	}
}

namespace InstallerCommon.CommonSteps.Install
{
	/// <summary>
	/// Runs the install when it is shown, and shows its log
	/// </summary>
	public class InstallStep : InstallerStep
	{
		readonly TextBox _log = new TextBox { Name = "log_box", Dock = DockStyle.Fill, Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Vertical };

		public InstallStep()
			: base("InstallStep")
		{
		}

		public bool Succeeded { get; private set; }

		public override void BuildGUI(ref List<Control> controls, out string title, out string description)
		{
			title = "Installing";
			description = "Please wait while " + InstallerGlobals.InstallerName + " is installed";
			controls.Add(_log);
		}

		public override void Enter()
		{
			Installer.Logged += (line, is_error) =>
			{
				_log.AppendText(line + Environment.NewLine);
				Application.DoEvents();
			};
			Succeeded = Installer.Install();
		}
	}
}
