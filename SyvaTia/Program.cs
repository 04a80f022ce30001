/*
 * Sets the installer's global values from this program's version and folder, then either
 * uninstalls and returns 0 on success or 1 on failure, or opens the wizard and returns 0. The
 * globals are set before the installer is created, because the install reads the archive, name and
 * location from them.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using InstallerCommon;

namespace SyvaTia
{
	static class Program
	{
		/// <summary>
		/// Installs the package that lies beside this program; "/uninstall location" removes an installation,
		/// "/silent" skips the uninstall's confirmation
		/// </summary>
		[STAThread]
		static int Main(string[] args)
		{
			Application.EnableVisualStyles();
			InstallerManager.Instance.IsSilent = args.Contains("/silent", StringComparer.OrdinalIgnoreCase);
			string version = typeof(Program).Assembly.GetName().Version.ToString(3);
			InstallerGlobals.ProductVersion = version;
			InstallerGlobals.InstallerName = "oblazo Model " + version + " Setup";
			InstallerGlobals.PackagePath = AppDomain.CurrentDomain.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar);
			InstallerGlobals.ArchiveFile = Path.Combine(InstallerGlobals.PackagePath, "package.zip");
			// The folder name is the major version plus .00 on the root of the package's drive, so
			// version 12.0.3 gives a folder named 12.00 there.
			InstallerGlobals.InstallationLocation = Path.Combine(Path.GetPathRoot(InstallerGlobals.PackagePath), @"oblazo\12dmodel\" + version.Split('.')[0] + ".00");

			var installer = new Installer();
			// FindIndex gives -1 when /uninstall is absent; the argument after it, when there is
			// one, is the location to remove, otherwise the computed default.
			int uninstall = Array.FindIndex(args, a => a.Equals("/uninstall", StringComparison.OrdinalIgnoreCase));
			if (uninstall >= 0)
			{
				return installer.Uninstall(args.Length > uninstall + 1 ? args[uninstall + 1] : InstallerGlobals.InstallationLocation) ? 0 : 1;
			}
			// The steps are registered before the form gets the installer.
			installer.SetupSteps();
			Application.Run(new InstallerForm(installer));
			return 0;
		}
	}
}
