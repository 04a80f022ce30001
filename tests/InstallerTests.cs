/*
 * Tests for the installer. Setup sets the static InstallerGlobals to a sample package and a fresh
 * temporary location, so each test runs it first. One test drives the wizard window by control
 * name through to installation, checks the files, registry values and logs left behind, then
 * uninstalls in silent mode twice. The others check each step's validation and the formatting of
 * variables and file sizes.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using InstallerCommon;
using Microsoft.Win32;
using SyvaTia;
using SyvaTia.PickLocation;
using Xunit;

public class InstallerTests
{
    // The sample package that the build makes beside the installer's stand-ins.
    static readonly string Package = Path.Combine(Path.GetDirectoryName(Path.GetDirectoryName(Path.GetDirectoryName(Run.BinDir))), "stubs", "Redist", "bin", "package");
    /// <summary>
    /// Relative install path; PickLocationPanel also appends it to a chosen folder.
    /// </summary>
    const string Ending = @"oblazo\12dmodel\14.00";

    static string Setup()
    {
        // What the README's setup does: the registry key Windows always has, and regasm's stand-in.
        Registry.LocalMachine.CreateSubKey(@"Software\Microsoft\Windows\CurrentVersion\App Paths").Close();
        // The installer runs regasm.exe from the runtime folder. When it is absent, an executable
        // from the package is copied there, and regasm.exe.log beside it is read after installing.
        var regasm = Path.Combine(System.Runtime.InteropServices.RuntimeEnvironment.GetRuntimeDirectory(), "regasm.exe");
        if (!File.Exists(regasm)) File.Copy(Path.Combine(Package, "vcredist_2005_sp1_x86.exe"), regasm);
        var dir = Run.TempDir();
        InstallerGlobals.ProductVersion = "14.0.0";
        InstallerGlobals.InstallerName = "oblazo Model 14.0.0 Setup";
        InstallerGlobals.PackagePath = Package;
        InstallerGlobals.ArchiveFile = Path.Combine(Package, "package.zip");
        InstallerGlobals.InstallationLocation = Path.Combine(dir, Ending);
        return dir;
    }

    static T Find<T>(Control parent, string name) where T : Control
    {
        return (T)parent.Controls.Find(name, true).Single();
    }

    [Fact]
    public void InstallsThroughTheWizardAndUninstalls()
    {
        var dir = Setup();
        var location = InstallerGlobals.InstallationLocation;
        var userArea = Path.Combine(dir, "user area");
        var installer = new Installer();
        // SetupSteps builds the wizard's steps before InstallerForm receives the installer.
        installer.SetupSteps();
        var before = Environment.CurrentDirectory;
        // The current directory is process-wide, so it is moved into the temporary folder for the
        // install and restored in finally.
        Environment.CurrentDirectory = dir;
        try
        {
            using (var wizard = new InstallerForm(installer))
            {
                wizard.Show();
                var next = Find<Button>(wizard, "next_button");
                // Accepting the EULA lets Next leave the first page, and the components page
                // starts with two items checked.
                Find<CheckBox>(wizard, "accept_box").Checked = true;
                next.PerformClick();
                Assert.Equal(2, Find<CheckedListBox>(wizard, "components_list").CheckedItems.Count);
                next.PerformClick();
                next.PerformClick();
                Find<TextBox>(wizard, "workspace_box").Text = userArea;
                // The Next after the user area is set runs the install, which must show no message
                // box.
                Assert.Empty(Dialogs.Answer(DialogResult.OK, () => next.PerformClick()));
                Assert.EndsWith("Installation complete" + Environment.NewLine, Find<TextBox>(wizard, "log_box").Text);
            }
        }
        finally
        {
            Environment.CurrentDirectory = before;
        }

        // Files from both the x64 and x86 folders and the redist folder, including the log beside
        // the redistributable, must exist in the install location.
        foreach (var file in new[] { @"nt.x64\oblazo.exe", @"nt.x86\gpslibrary14.dll", @"redist\TPSDKRedist.Win32.exe", @"redist\TPSDKRedist.Win32.exe.log" })
        {
            Assert.True(File.Exists(Path.Combine(location, file)), file);
        }
        Assert.True(Directory.Exists(userArea));
        // The installed nodes utility starts with nothing beside it; one that cannot load its resources ends at once.
        using (var nodes = System.Diagnostics.Process.Start("mono", "\"" + Path.Combine(dir, "oblazo", "Nodes", "14.00", "oblazoNodesUtility.exe") + "\""))
        {
            Assert.False(nodes.WaitForExit(5000));
            nodes.Kill();
        }
        // The install writes the user area and exe path under a per-version App Paths subkey and
        // registers the file extension in ClassesRoot.
        using (var key = Registry.LocalMachine.OpenSubKey(@"Software\Microsoft\Windows\CurrentVersion\App Paths\oblazo.exe\14"))
        {
            Assert.Equal(userArea, key.GetValue("UserPath"));
            Assert.Equal(Path.Combine(location, "nt.x64", "oblazo.exe"), key.GetValue("ExePath"));
        }
        Assert.Equal("oblazo14n", Registry.ClassesRoot.OpenSubKey(".oblazo14n").GetValue(""));
        Assert.Contains("vcredist_2017_x86.exe /install /quiet /norestart", File.ReadAllText(Path.Combine(Package, "vcredist_2017_x86.exe.log")));
        Assert.Contains("regasm.exe " + Path.Combine(location, "nt.x64", "serialportlibrary14.dll"), File.ReadAllText(Path.Combine(System.Runtime.InteropServices.RuntimeEnvironment.GetRuntimeDirectory(), "regasm.exe.log")));

        // A silent uninstall returns 0 and removes both the files and the nt.x64 folder; run again
        // on the emptied location, it returns 1.
        Assert.Equal(0, Run.Main("SyvaTia", "/silent", "/uninstall", location));
        Assert.False(File.Exists(Path.Combine(location, @"nt.x64\oblazo.exe")));
        Assert.False(Directory.Exists(Path.Combine(location, "nt.x64")));
        Assert.Equal(1, Run.Main("SyvaTia", "/silent", "/uninstall", location));
    }

    [Fact]
    public void StepsRefuseWhatTheyMust()
    {
        var dir = Setup();
        // Only its constructor's effects are needed; the instance is not kept.
        new Installer();
        var eula = new EULAPane();
        // An unaccepted EULA fails validation with one message box.
        Assert.Single(Dialogs.Answer(DialogResult.OK, () => Assert.False(eula.ValidateEula())));
        eula.IsAccepted = true;
        Assert.True(eula.ValidateEula());

        // Mono's only invalid path character, \0, never reaches a text box: an empty user area is the refusal left.
        var userArea = new UserAreaPane { UserArea = "" };
        Assert.Single(Dialogs.Answer(DialogResult.OK, () => Assert.False(userArea.ValidateTarget())));
        userArea.UserArea = Path.Combine(dir, "user area");
        Assert.True(userArea.ValidateTarget());
        Assert.True(Directory.Exists(userArea.UserArea));
        // A user area under /proc can't be created, so it is refused too.
        userArea.UserArea = "/proc/user area";
        Assert.Single(Dialogs.Answer(DialogResult.OK, () => Assert.False(userArea.ValidateTarget())));

        var location = new PickLocationPanel { InstallerLocation = dir };
        // The chosen folder lacks the install ending, so a question offers to append it. No keeps
        // the folder, Yes changes it to the full path, and validation returns false in both cases.
        Assert.Single(Dialogs.Answer(DialogResult.No, () => Assert.False(location.ValidatePanel())));
        Assert.Equal(dir, location.InstallerLocation);
        Assert.Single(Dialogs.Answer(DialogResult.Yes, () => Assert.False(location.ValidatePanel())));
        Assert.Equal(Path.GetFullPath(Path.Combine(dir, Ending)), location.InstallerLocation);
        // The bare relative ending is refused with one message.
        location.InstallerLocation = Ending;
        Assert.Single(Dialogs.Answer(DialogResult.OK, () => Assert.False(location.ValidatePanel())));
        location.InstallerLocation = Path.Combine(dir, Ending);
        Assert.True(location.ValidatePanel());
        // A location that passes is copied into InstallerGlobals.InstallationLocation.
        Assert.Equal(location.InstallerLocation, InstallerGlobals.InstallationLocation);
    }

    [Fact]
    public void VariablesAndSizesAreWrittenOut()
    {
        Setup();
        var installer = new Installer();
        InstallerGlobals.CustomVariables.SetVariable("User", "surveyor");
        // $UserPath expands to a default path, $User comes from CustomVariables, and an unknown
        // variable is left as written.
        Assert.Equal(@"c:\oblazo\14.00 for surveyor, $Unknown", installer.ReplaceVariables("$UserPath for $User, $Unknown"));
        // The fs format shows bytes without decimals and larger sizes with one decimal; GB is the
        // largest unit, so 1L << 40 shows as 1024.0 GB.
        Assert.Equal("512 B, 1.5 KB, 2.0 MB, 3.0 GB, 1024.0 GB", string.Format(new FileSizeFormatProvider(), "{0:fs}, {1:fs}, {2:fs}, {3:fs}, {4:fs}", 512, 1536, 2 * 1024 * 1024, 3L << 30, 1L << 40));
        // Formats other than fs fall through to ordinary formatting.
        Assert.Equal("7 and 3.50", string.Format(new FileSizeFormatProvider(), "{0} and {1:0.00}", 7, 3.5));
    }
}
