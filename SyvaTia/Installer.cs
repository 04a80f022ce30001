using System;
using System.Diagnostics;
using System.Linq;
using System.IO;
using System.Windows.Forms;
using Microsoft.Win32;

namespace SyvaTia
{
	using InstallerCommon;
	using InstallerCommon.CommonSteps.ComponentSelection;
	using InstallerCommon.CommonSteps.Install;

	public class Installer : SimpleInstaller
	{
		/// <summary>
		/// ExeSubDirectory follows the bitness of the running installer process, not of Windows. A
		/// 32-bit process on 64-bit Windows gets nt.x86.
		/// </summary>
		public Installer()
		{
			// Initialize Variables
			InstallerGlobals.CustomVariables.SetVariable("ExeSubDirectory", Environment.Is64BitProcess ? "nt.x64" : "nt.x86");

			// Release is the first dot-separated part of the version. "14.2.0" gives "14" and a
			// UserPath of c:\oblazo\14.00, which the user area pane shows as its default.
			string release = InstallerGlobals.ProductVersion.Split('.')[0];
			InstallerGlobals.CustomVariables.SetVariable("UserPath", @"c:\oblazo\" + release + ".00");
		}

		public override void SetupSteps()
		{
			RegisterStep(new SyvaTia.EULAStep());
			RegisterStep(new ComponentSelectionStep());
			RegisterStep(new SyvaTia.PickLocation.PickLocationStep());
			RegisterStep(new SyvaTia.UserAreaStep());
			RegisterStep(new InstallStep());
		}

		/// <summary>
		/// Registers one assembly for COM. Returns false, after logging, when regasm is missing,
		/// will not start, exits non-zero or times out. An exception also shows a message box.
		/// </summary>
		bool RunRegasm(string file)
		{
			Log("==================================================", false);

			// regasm comes from the directory of the running CLR, so its bitness matches this
			// process and the registration lands in the matching registry view.
			var regasm_file = System.IO.Path.Combine(System.Runtime.InteropServices.RuntimeEnvironment.GetRuntimeDirectory(), "regasm.exe");
			if (File.Exists(regasm_file)) {
				Log("Regasm file found: " + regasm_file, false);
			} else {
				Log("Regasm file missing: " + regasm_file, false);
				return false;
			}


			var proc = new System.Diagnostics.Process();
			proc.StartInfo = new System.Diagnostics.ProcessStartInfo();
			proc.StartInfo.FileName = regasm_file;
			proc.StartInfo.Arguments = string.Format("\"{0}\"", file);
			proc.StartInfo.CreateNoWindow = false;
			proc.StartInfo.WindowStyle = System.Diagnostics.ProcessWindowStyle.Normal;
			proc.StartInfo.UseShellExecute = false;
			proc.StartInfo.RedirectStandardOutput = true;

			try
			{
				bool started = proc.Start();
				if(!started)
				{
					Log("Failed to run " + regasm_file, false);
					return false;
				}

				int timeout = 30000;
				// Output is drained while we wait, so a full stdout pipe cannot hold regasm up
				// and a regasm that never exits still times out.
				var processOutput = proc.StandardOutput.ReadToEndAsync(); 
				if(proc.WaitForExit(timeout))
				{
					Log("--------------------------------------------------", false);					
					Log(processOutput.Result, false);					
					Log("--------------------------------------------------", false);			
		
					var result = proc.ExitCode;
					if(result == 0)
					{
						Log("Successfully registered: " + file, false);
					}
					else
					{
						Log(string.Format("Regasm failed with code: {0} on file {1}", result, file), false);
						return false;
					}
				}
				else
				{
					Log(string.Format("Regasm failed with timeout after: {0} seconds on file {1}", timeout, file), false);
					return false;
				}
			
			}
			catch (Exception ex)
			{
				MessageBox.Show("Unable to run RegAsm! Error :- " + ex.Message,
					InstallerGlobals.InstallerName, MessageBoxButtons.OK, MessageBoxIcon.Error);
				return false;
			}
			finally
			{
				proc.Dispose();
				Log("==================================================", false);			
			}

			return true;
		}

		protected override bool AfterCopyFiles()
		{
			string release = InstallerGlobals.ProductVersion.Split('.')[0];
			string subdir = InstallerGlobals.CustomVariables.GetVariable("ExeSubDirectory").ToString();
			// For example <install location>\nt.x64\oblazo.exe. It is built here because the
			// location is only final once the location page has validated.
			InstallerGlobals.CustomVariables.SetVariable("ExePath", System.IO.Path.Combine(InstallerGlobals.InstallationLocation, subdir, "oblazo.exe"));

			// A regasm failure does not stop the install. It only raises an error box after the
			// runtimes are installed.
			bool show_error_message = false;
			// Register com controls
			string gps = System.IO.Path.Combine(InstallerGlobals.InstallationLocation, subdir, "gpslibrary14.dll");
			if(!RunRegasm(gps))
			{
				show_error_message = true;
			}

			string serial = System.IO.Path.Combine(InstallerGlobals.InstallationLocation, subdir, "serialportlibrary14.dll");
			if(!RunRegasm(serial))
			{
				show_error_message = true;
			}
			

			// Write the registry keys so that the :-oblazo command can pick up this version.
			using (RegistryKey localMachineSubKey = Registry.LocalMachine.OpenSubKey(@"Software\Microsoft\Windows\CurrentVersion\App Paths", true))
			using (RegistryKey exeSubKey = localMachineSubKey.CreateSubKey(@"oblazo.exe"))
			using (RegistryKey releaseSubKey = exeSubKey.CreateSubKey(release))
			{
				// Each release gets its own subkey under App Paths\oblazo.exe, so different
				// releases can sit side by side.
				releaseSubKey.SetValue("UserPath", InstallerGlobals.CustomVariables.GetVariable("UserPath"));
				releaseSubKey.SetValue("ExePath", InstallerGlobals.CustomVariables.GetVariable("ExePath"));
			}

			// Also, write the registry keys so that a user can double-click a project/model file;
			// or run oblazoNodesUtility.exe directly
			try
			{
				// Create the oblazoNodesUtility directory
				string nodesUtilityDir = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86), "oblazo", "Nodes", release + ".00");
				// This folder is per release and outside the install folder, e.g.
				// ...\oblazo\Nodes\14.00.
				if(!System.IO.Directory.Exists(nodesUtilityDir)) System.IO.Directory.CreateDirectory(nodesUtilityDir);

				// Copy oblazoNodesUtility.exe to the above directory
				string destFilePath = System.IO.Path.Combine(nodesUtilityDir, "oblazoNodesUtility.exe");
				try
				{
					System.IO.File.Copy(System.IO.Path.Combine(InstallerGlobals.PackagePath, "oblazoNodesUtility.exe"), destFilePath, overwrite: true);
				}
				catch
				{
					// Prevent failure with more recent installer versions overwriting this one
				}
				// Write the project/model registry file
				string projFileClass = "oblazo" + release + "n";
				// For release 14 the extension ".oblazo14n" maps to the class "oblazo14n",
				// whose open command runs the copied utility.
				string projFileExtension = '.' + projFileClass;
				using (RegistryKey key = Registry.ClassesRoot.CreateSubKey(projFileExtension))
					key.SetValue("", projFileClass);

				// Write the project/model registry command
				string openWithCommand = string.Format(@"{0}\shell\open\command", projFileClass);
				// Both paths are quoted so that paths with spaces reach the utility as single
				// arguments.
				string openWith = string.Format("\"{0}\" \"%1\"", destFilePath);
				using (RegistryKey key = Registry.ClassesRoot.CreateSubKey(openWithCommand))
					key.SetValue("", openWith, RegistryValueKind.String);
			}
			catch
			{
				// We're only writing registry keys
			}

			Log("Installing Microsoft Redistributables", false);
			string tempFolder = InstallerGlobals.PackagePath;

			// Each package runs to completion before the next starts. Exit codes are ignored, so a
			// runtime that fails to install does not stop setup.
			System.Diagnostics.Process.Start(System.IO.Path.Combine(tempFolder, "vcredist_2005_sp1_x86.exe"), "/q").WaitForExit();

			// In a verbatim string each "" is one quote, so the inner command keeps its own quoted
			// argument.
			System.Diagnostics.Process.Start(System.IO.Path.Combine(tempFolder, "vcredist_2008_x86.exe"),
				@"/q:a /c:""VCREDI~3.EXE /q:a /c:""""msiexec /i vcredist.msi /qn"""" """).WaitForExit();

			// The x64 runtimes are installed only for a 64-bit process. The x86 ones below are
			// installed either way.
			if (Environment.Is64BitProcess)
			{
				System.Diagnostics.Process.Start(System.IO.Path.Combine(tempFolder, "vcredist_2012_x64.exe"), "/install /quiet /norestart").WaitForExit();
				System.Diagnostics.Process.Start(System.IO.Path.Combine(tempFolder, "vcredist_2013_x64.exe"), "/install /quiet /norestart").WaitForExit();
				System.Diagnostics.Process.Start(System.IO.Path.Combine(tempFolder, "vcredist_2017_x64.exe"), "/install /quiet /norestart").WaitForExit();
			}

			System.Diagnostics.Process.Start(System.IO.Path.Combine(tempFolder, "vcredist_2012_x86.exe"), "/install /quiet /norestart").WaitForExit();
			System.Diagnostics.Process.Start(System.IO.Path.Combine(tempFolder, "vcredist_2013_x86.exe"), "/install /quiet /norestart").WaitForExit();
			System.Diagnostics.Process.Start(System.IO.Path.Combine(tempFolder, "vcredist_2017_x86.exe"), "/install /quiet /norestart").WaitForExit();

			Log("Installing Brimeto Precision Runtine", false);			
			//Install any selected TP Runtime
			var list = InstallerGlobals.SelectedComponents.ToList();
			foreach(var component in list)
			{
				// This runs only when that component was selected, with the name matched
				// regardless of case. The redist runs from the install folder, is skipped if
				// absent, and a failure is only logged.
				if(component.Name.Equals("Brimeto Precision Runtime", StringComparison.InvariantCultureIgnoreCase))
				{
					try
					{
						var brimeto_folder = InstallerGlobals.InstallationLocation;
						if(!string.IsNullOrEmpty(brimeto_folder))
						{
							Log(string.Format("Installation Location: {0}", brimeto_folder), false);

							var brimeto_executable = System.IO.Path.Combine(brimeto_folder, "redist", "TPSDKRedist.Win32.exe");							
							Log(string.Format("Installation File: {0}", brimeto_executable), false);

							if(File.Exists(brimeto_executable))
							{
								Process.Start(brimeto_executable).WaitForExit();
							}						
						}
					}
					catch(Exception e)
					{
						Log(string.Format("Failed to install Brimeto Precision Runtine: \n{0}", e.ToString()), true);
					}
				}
			}

			// Set by either regasm failure above. It is shown last so the remaining steps still
			// run.
			if (show_error_message)
			{
				MessageBox.Show("Press to continue",
					InstallerGlobals.InstallerName, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}

		   return base.AfterCopyFiles();
		}

		private void Install64BitOfficeComponents()
		{
			bool removeMsoKey = false; // If we create a key, we want to remove it afterwards
			try
			{
				using (RegistryKey filesPathsKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Office\14.0\Common\FilesPaths"))
				{
					if (filesPathsKey != null)
					{
						using (var officeLocation = filesPathsKey.OpenSubKey("mso.dll"))
						{
							if (officeLocation != null) return;
						}
					}
				}
				// No mso.dll key then assume Office 2010 64bit is not installed.
				removeMsoKey = true; // So that after creating the below registry sub-key; we can remove it
				Process.Start(System.IO.Path.Combine(InstallerGlobals.PackagePath, "AccessDatabaseEngine_x64"), "/passive /norestart").WaitForExit();
			}
			catch
			{
			}
			finally
			{
				// Remove the registry sub-key we created (if one was required)
				try
				{
					if (removeMsoKey)
						Registry.LocalMachine.DeleteSubKey(@"SOFTWARE\Microsoft\Office\14.0\Common\FilesPaths\mso.dll", throwOnMissingSubKey: false);
				}
				catch
				{
					// We're only dealing with possible registry issues
					// Nothing more to do
				}
			}	
		}

		protected override bool BeforeRemoveFiles()
        {
            // Silent uninstalls skip the prompt. Answering No cancels the removal.
            if (!InstallerManager.Instance.IsSilent && MessageBox.Show("Warning! Proceeding with the uninstaller will delete all files from your installation directory.\n" +
                "Are you sure you wish to continue?", InstallerGlobals.InstallerName, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.No)
            {
                return false;
            }

            return base.BeforeRemoveFiles();
        }

        protected override bool BeforeCopyFiles()
        {
            try
            {
                // The user area is created before any files are copied. If that fails, the copy is
                // refused.
                string user_path = InstallerGlobals.CustomVariables.GetVariable("UserPath").ToString();
                if (!Directory.Exists(user_path))
                    Directory.CreateDirectory(user_path);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Unable to create user area! Error :- " + ex.Message,
                    InstallerGlobals.InstallerName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            return base.BeforeCopyFiles();
        }

        protected override bool InstallComponent(string component)
        {
            return base.InstallComponent(component);
        }

        /// <summary>
        /// Each variable name is matched with a leading $, added when absent, so $UserPath becomes
        /// c:\oblazo\14.00. This is a plain Replace: where one name is a prefix of another, the
        /// one first in GetNames takes the overlap.
        /// </summary>
        public override string ReplaceVariables(string data)
        {
            string result = data;
            string[] names = InstallerGlobals.CustomVariables.GetNames();
            foreach (string name in names)
            {
                string var_name = name;
                if (!var_name.StartsWith("$")) var_name = "$" + name;
                result = result.Replace(var_name, InstallerGlobals.CustomVariables.GetVariable(name).ToString());
            }
            return result;
        }
    }
}
