using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Ionic.Zip;

namespace InstallerCommon
{
	/// <summary>
	/// An installer: its wizard steps, the install of the selected components from the archive, and the
	/// uninstall; a product's installer overrides the hooks around the copying
	/// </summary>
	public abstract class SimpleInstaller
	{
		/// <summary>Written into the installation location: the files the install copied</summary>
		public const string UninstallList = "uninstall.lst";
		readonly List<InstallerStep> _steps = new List<InstallerStep>();

		public IList<InstallerStep> Steps { get { return _steps; } }

		/// <summary>Each line of the log, as it is written; it also goes to the console</summary>
		public event Action<string, bool> Logged;

		public abstract void SetupSteps();

		public void RegisterStep(InstallerStep step)
		{
			step.Installer = this;
			_steps.Add(step);
		}

		public void Log(string message, bool is_error)
		{
			string line = (is_error ? "ERROR: " : "") + message;
			Console.WriteLine(line);
			if (Logged != null)
			{
				Logged(line, is_error);
			}
		}

		protected virtual bool BeforeCopyFiles() { return true; }
		protected virtual bool AfterCopyFiles() { return true; }
		protected virtual bool InstallComponent(string component) { return true; }
		protected virtual bool BeforeRemoveFiles() { return true; }

		/// <summary>
		/// Puts the values of the custom variables into a text; the wizard passes its titles and descriptions through it
		/// </summary>
		public virtual string ReplaceVariables(string data) { return data; }

		/// <summary>
		/// The archive's components: its top-level folders, with the size of their files
		/// </summary>
		public static List<Component> ListComponents(string archive)
		{
			using (ZipFile zip = ZipFile.Read(archive))
			{
				return zip.Entries.Where(e => !e.IsDirectory && e.FileName.Contains("/"))
					.GroupBy(e => e.FileName.Substring(0, e.FileName.IndexOf('/')))
					.Select(g => new Component { Name = g.Key, Size = g.Sum(e => e.UncompressedSize) }).ToList();
			}
		}

		/// <summary>
		/// Copies the files of the selected components from the archive into the installation location, and runs
		/// the hooks around that; the log tells how it went
		/// </summary>
		public bool Install()
		{
			string location = InstallerGlobals.InstallationLocation;
			Log("Installing " + InstallerGlobals.InstallerName + " into " + location, false);
			try
			{
				if (!BeforeCopyFiles())
				{
					Log("The installation was stopped before copying files", true);
					return false;
				}
				var installed = new List<string>();
				using (ZipFile zip = ZipFile.Read(InstallerGlobals.ArchiveFile))
				{
					foreach (Component component in InstallerGlobals.SelectedComponents)
					{
						Log("Copying " + component.Name, false);
						foreach (ZipEntry entry in zip.Entries.Where(e => !e.IsDirectory && e.FileName.StartsWith(component.Name + "/")))
						{
							string file = Path.Combine(location, entry.FileName.Substring(component.Name.Length + 1));
							Directory.CreateDirectory(Path.GetDirectoryName(file));
							using (FileStream stream = File.Create(file))
							{
								entry.Extract(stream);
							}
							installed.Add(file);
						}
						if (!InstallComponent(component.Name))
						{
							Log("Failed to install " + component.Name, true);
							return false;
						}
					}
				}
				File.WriteAllLines(Path.Combine(location, UninstallList), installed);
				if (!AfterCopyFiles())
				{
					Log("The installation failed after copying files", true);
					return false;
				}
			}
			catch (Exception ex)
			{
				Log(ex.Message, true);
				return false;
			}
			Log("Installation complete", false);
			return true;
		}

		/// <summary>
		/// Removes the files that the install copied into the location, and the folders left empty
		/// </summary>
		public bool Uninstall(string location)
		{
			string list = Path.Combine(location, UninstallList);
			if (!File.Exists(list))
			{
				Log("Nothing was installed in " + location, true);
				return false;
			}
			if (!BeforeRemoveFiles())
			{
				return false;
			}
			foreach (string file in File.ReadAllLines(list).Concat(new[] { list }).Where(File.Exists))
			{
				File.Delete(file);
			}
			foreach (string folder in Directory.GetDirectories(location, "*", SearchOption.AllDirectories).OrderByDescending(d => d.Length).Concat(new[] { location }))
			{
				if (!Directory.EnumerateFileSystemEntries(folder).Any())
				{
					Directory.Delete(folder);
				}
			}
			Log("Removed the installation in " + location, false);
			return true;
		}
	}
}
