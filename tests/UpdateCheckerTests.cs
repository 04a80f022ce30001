/*
 * Tests the update checker against a local HttpListener that serves files at the checker's
 * configured update address. Each test fills the static Files table with the version lists and
 * downloads it needs, and Latest writes the list for one bitness. The tests drive the checker's
 * static methods, its windows shown in this process, and once its executable. Dialogs answers the
 * message boxes and save dialog those windows open. The settings registry key is deleted before
 * and after each test, so saved proxy settings do not reach the next test.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using UpdateChecker;
using Xunit;

// The update server's stand-in for these tests: serves the files each test puts in Files, at the address
// in the checker's .config; a file under "slow/" comes in 1 KB parts, one under "nolength/" with no content length.
public class UpdateCheckerTests : IDisposable
{
    /// <summary>
    /// Shared by the listener thread and the tests. The constructor clears it, so each test serves
    /// only what it adds.
    /// </summary>
    static readonly Dictionary<string, byte[]> Files = new Dictionary<string, byte[]>();
    static HttpListener _server;

    public UpdateCheckerTests()
    {
        Files.Clear();
        // Starts the listener unless an earlier test left it running.
        Serve(true);
        Registry.CurrentUser.DeleteSubKeyTree(Checker.settings_key, false);
    }

    public void Dispose()
    {
        Registry.CurrentUser.DeleteSubKeyTree(Checker.settings_key, false);
    }

    static void Serve(bool on)
    {
        if (!on && _server != null)
        {
            _server.Close();
            _server = null;
        }
        if (!on || _server != null) return;
        _server = new HttpListener();
        _server.Prefixes.Add(Checker.update_address);
        _server.Start();
        // Each thread keeps its own listener. After Serve(false) and a later restart, an old
        // thread sees its closed listener stop listening and exits instead of serving from the new
        // one.
        var server = _server;
        new Thread(() =>
        {
            while (server.IsListening)
            {
                try
                {
                    // GetContext throws once the listener is closed. The catch below swallows
                    // that, and the loop condition then ends the thread.
                    var context = server.GetContext();
                    byte[] body;
                    var name = context.Request.Url.AbsolutePath.TrimStart('/');
                    // Names are paths relative to the root, and anything not in Files gets a 404.
                    if (!Files.TryGetValue(name, out body)) { context.Response.StatusCode = 404; context.Response.Close(); continue; }
                    if (!name.Contains("nolength/")) context.Response.ContentLength64 = body.Length;
                    for (var i = 0; i < body.Length; i += 1024)
                    {
                        context.Response.OutputStream.Write(body, i, Math.Min(1024, body.Length - i));
                        // A 200000-byte file goes out in 196 parts, about 4 s at 20 ms each, which
                        // gives the progress bar time to be seen mid-way.
                        if (name.StartsWith("slow/")) Thread.Sleep(20);
                    }
                    context.Response.Close();
                }
                catch (Exception) { }
            }
        }) { IsBackground = true }.Start();
    }

    static void Latest(string content, string bitness = "64")
    {
        Files["latest" + bitness + ".txt"] = Encoding.UTF8.GetBytes(content);
    }

    static string Message(Form form)
    {
        return form.Controls.Find("message_label", true)[0].Text;
    }

    [Fact]
    public void SilentCheckShowsAWindowOnlyForAnUpdate()
    {
        // Only latest32.txt is served in this test.
        Latest("# latest\n14.1.0\nsetup.exe\n", "32");
        Func<string, Process> start = version => Process.Start(new ProcessStartInfo("mono", "\"" + Path.Combine(Run.BinDir, "UpdateChecker.exe") + "\" " + version + " 0 1 1") { UseShellExecute = false });
        using (var upToDate = start("14.1.0"))
        {
            Assert.True(upToDate.WaitForExit(30000));
            // When up to date, the silent check exits on its own with code 0.
            Assert.Equal(0, upToDate.ExitCode);
        }
        using (var behind = start("14.0.2"))
        {
            // When behind, the process is still running after 4 s and is killed.
            Assert.False(behind.WaitForExit(4000));
            behind.Kill();
        }
    }

    [Fact]
    public void VisibleCheckTellsTheOutcome()
    {
        Latest("14.1.0\nsetup.exe");
        Assert.StartsWith("A new version of oblazo Model is available: 14.1.0", Message(Checker.visible_check("14.0.0", new ProxyDetails(true), false)));
        Assert.Equal("You have the latest version of oblazo Model.", Message(Checker.visible_check("14.1.0", new ProxyDetails(true), false)));
        // The last argument selects the 32-bit list, which this test does not serve, so the check
        // fails.
        Assert.StartsWith("Unable to check for updates!", Message(Checker.visible_check("14.1.0", new ProxyDetails(true), true)));
    }

    [Fact]
    public void CheckComparesVersionsAndRefusesNonsense()
    {
        var proxy = new ProxyDetails(true);
        Latest("14.1.0\nhttp://downloads.example/setup-x64.exe");
        Latest("14.1.0\nsetup.exe", "32");
        var result = Checker.check_for_update("14.0.9", proxy, false);
        Assert.True(result.update_available);
        Assert.Equal("http://downloads.example/setup-x64.exe", result.url);
        // A relative name in the 32-bit list is resolved against the update address, while the
        // absolute URL in the 64-bit list is kept as it is.
        Assert.Equal(Checker.update_address + "setup.exe", Checker.check_for_update("14.0.9", proxy, true).url);
        Assert.False(Checker.check_for_update("14.1.0", proxy, false).update_available);
        // 14.10.0 compares as newer than 14.1.0, so no update is offered.
        Assert.False(Checker.check_for_update("14.10.0", proxy, false).update_available);

        // A page that is not a version list, a version that is not a number and an unreachable
        // server all come back as an error rather than as an update.
        Latest("<html>no such page</html>");
        result = Checker.check_for_update("14.0.0", proxy, false);
        Assert.True(result.error);
        Assert.False(result.update_available);
        Latest("fourteen\nsetup.exe");
        Assert.True(Checker.check_for_update("14.0.0", proxy, false).error);

        Serve(false);
        Assert.True(Checker.check_for_update("14.0.0", proxy, false).error);
    }

    [Fact]
    public void ConfigureSavesTheProxyAndItsCredentialsAreAsked()
    {
        using (var form = new ConfigureForm("14.0.0", false))
        {
            form.Show();
            ((RadioButton)form.Controls.Find("proxy_button", true)[0]).Checked = true;
            form.Controls.Find("address_box", true)[0].Text = "proxy.example";
            ((NumericUpDown)form.Controls.Find("port_box", true)[0]).Value = 3128;
            ((CheckBox)form.Controls.Find("credentials_box", true)[0]).Checked = true;
            ((Button)form.Controls.Find("button_save", true)[0]).PerformClick();
        }
        // Saving stores the proxy address, the port and the credentials choice under the settings
        // key that the constructor clears.
        var proxy = Checker.get_proxy();
        Assert.Equal("proxy.example", proxy.Address);
        Assert.Equal(3128, proxy.Port);
        Assert.True(Checker.uses_credentials());

        using (var form = new CredentialsForm(proxy))
        {
            form.Show();
            form.Controls.Find("user_box", true)[0].Text = "surveyor";
            form.Controls.Find("password_box", true)[0].Text = "secret";
            ((Button)form.Controls.Find("button_ok", true)[0]).PerformClick();
        }
        var http = Checker.build_http_connection(proxy);
        Assert.Equal("http://proxy.example:3128", http.ProxyAddress);
        Assert.Equal("surveyor", http.ProxyUsername);
        Assert.Equal("secret", http.ProxyPassword);

        // Check Now runs the visible check as the program does: credentials first, then the outcome.
        Latest("14.1.0\nsetup.exe");
        var seen = new List<string>();
        using (var form = new ConfigureForm("14.0.0", false))
        {
            form.Show();
            // Check Now opens the credentials window and then the update window. onTick answers
            // each window as it appears and records the order.
            Dialogs.Answer(DialogResult.OK, () => ((Button)form.Controls.Find("button_check", true)[0]).PerformClick(), null, () =>
            {
                foreach (var open in Application.OpenForms.Cast<Form>().ToList())
                {
                    if (open is CredentialsForm)
                    {
                        seen.Add("credentials");
                        open.Controls.Find("user_box", true)[0].Text = "surveyor";
                        ((Button)open.Controls.Find("button_ok", true)[0]).PerformClick();
                    }
                    else if (open is UpdateForm)
                    {
                        seen.Add(Message(open));
                        open.Close();
                    }
                }
            });
        }
        Assert.Equal("credentials", seen[0]);
        Assert.StartsWith("A new version of oblazo Model is available: 14.1.0", seen[1]);


        using (var form = new ConfigureForm("14.0.0", false))
        {
            form.Show();
            ((RadioButton)form.Controls.Find("no_proxy_button", true)[0]).Checked = true;
            ((Button)form.Controls.Find("button_save", true)[0]).PerformClick();
        }
        // Without a proxy, the stored address is NOPROXY and the connection gets no proxy address.
        Assert.Equal("NOPROXY", Checker.get_proxy().Address);
        Assert.False(Checker.uses_credentials());
        Assert.Null(Checker.build_http_connection(Checker.get_proxy()).ProxyAddress);
    }

    // Downloads through the update window's Download button; onDownload sees the download window.
    static void Download(string file, string saveAs, Action<Form> onDownload)
    {
        // The CheckResult is built directly, so no version list has to be served.
        var result = new CheckResult { update_available = true, version = "14.1.0", url = Checker.update_address + file };
        using (var form = new UpdateForm(result, new ProxyDetails(true)))
        {
            form.Show();
            // Clicking Download opens a save dialog that Dialogs fills with saveAs. onDownload
            // then runs on each tick while the download window is open.
            Dialogs.Answer(DialogResult.OK, () => ((Button)form.Controls.Find("button_download", true)[0]).PerformClick(), saveAs, () =>
            {
                var download = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f is DownloadForm);
                if (download != null) onDownload(download);
            });
        }
    }

    [Fact]
    public void DownloadsTheNewVersion()
    {
        // The bytes run 0 to 255 and repeat, so a misplaced or dropped part would show in the
        // comparison.
        var body = Enumerable.Range(0, 200000).Select(i => (byte)i).ToArray();
        bool progressed = false;
        foreach (var file in new[] { "slow/setup.exe", "slow/nolength/setup.exe" })
        {
            Files[file] = body;
            var target = Path.Combine(Run.TempDir(), "setup.exe");
            bool finished = false;
            Download(file, target, download =>
            {
                var bar = (ProgressBar)download.Controls.Find("progress_bar", true)[0];
                // Progress counts only if some tick sees the bar strictly between 0 and 100.
                // Across both files, a single such tick is enough.
                progressed |= bar.Value > 0 && bar.Value < 100;
                var close = (Button)download.Controls.Find("button_close", true)[0];
                if (close.Enabled)
                {
                    // Once Close is enabled, Show Folder being enabled as well is taken as a
                    // finished download.
                    finished = download.Controls.Find("button_show_folder", true)[0].Enabled;
                    close.PerformClick();
                }
            });
            Assert.True(finished);
            Assert.Equal(body, File.ReadAllBytes(target));
        }
        Assert.True(progressed);
    }

    [Fact]
    public void ACancelledDownloadLeavesNoTemporaryFile()
    {
        Files["slow/setup.exe"] = new byte[200000];
        var target = Path.Combine(Run.TempDir(), "setup.exe");
        string temporary = null;
        Download("slow/setup.exe", target, download =>
        {
            // The temporary file's name is read once, on the first tick that shows progress, while
            // the file is still being written.
            if (temporary == null && ((ProgressBar)download.Controls.Find("progress_bar", true)[0]).Value > 0)
            {
                temporary = (string)typeof(DownloadForm).GetField("_temp_file", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(download);
                Assert.True(File.Exists(temporary));
                ((Button)download.Controls.Find("button_cancel", true)[0]).PerformClick();
            }
        });
        Assert.NotNull(temporary);
        // After Cancel, neither the temporary file nor the chosen target remains.
        Assert.False(File.Exists(temporary));
        Assert.False(File.Exists(target));
    }
}
