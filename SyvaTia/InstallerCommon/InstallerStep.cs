using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;

namespace InstallerCommon
{
	/// <summary>
	/// One page of the installer's wizard
	/// </summary>
	public abstract class InstallerStep
	{
		/// <summary>
		/// The object whose [InstallerField] properties this step checks and stores when the user leaves it
		/// </summary>
		protected object _target;

		protected InstallerStep(string name)
		{
			Name = name;
		}

		public string Name { get; private set; }

		/// <summary>
		/// The installer this step belongs to, set when the step is registered
		/// </summary>
		public SimpleInstaller Installer { get; internal set; }

		/// <summary>
		/// Adds the step's controls, and tells the page's title and description
		/// </summary>
		public abstract void BuildGUI(ref List<Control> controls, out string title, out string description);

		/// <summary>
		/// Called when the step is shown, after BuildGUI
		/// </summary>
		public virtual void Enter() { }

		/// <summary>
		/// Checks each field of the target with its validator and stores its value; false keeps the user here
		/// </summary>
		public virtual bool Leave()
		{
			if (_target == null)
			{
				return true;
			}
			foreach (PropertyInfo property in _target.GetType().GetProperties())
			{
				var field = (InstallerFieldAttribute)property.GetCustomAttribute(typeof(InstallerFieldAttribute));
				if (field == null)
				{
					continue;
				}
				if (field.Validator != null && !(bool)_target.GetType().GetMethod(field.Validator).Invoke(_target, null))
				{
					return false;
				}
				InstallerGlobals.CustomVariables.SetVariable(field.Name, property.GetValue(_target));
			}
			return true;
		}
	}
}
