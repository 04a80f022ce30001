/*
 * Helpers shared by the other test files. Run starts a program by invoking its entry point inside
 * this process and makes fresh temporary directories. Dialogs answers the modal windows a program
 * opens during such a call. Test parallelization is off for the whole assembly, so only one test
 * at a time touches the open forms, static singletons and registry settings these tests share.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

// Starts a program through its own entry point, as its user's command line would.
static class Run
{
    /// <summary>
    /// This is the directory of the test assembly, where the server and update-checker executables
    /// are looked up by file name.
    /// </summary>
    public static readonly string BinDir = Path.GetDirectoryName(typeof(Run).Assembly.Location);

    public static int Main(string assembly, params string[] args)
    {
        var entry = Assembly.Load(assembly).EntryPoint;
        // An entry point without parameters gets null; any other gets the whole args array as its
        // single argument. A void Main yields 0.
        var result = entry.Invoke(null, entry.GetParameters().Length == 0 ? null : new object[] { args });
        return result is int ? (int)result : 0;
    }

    public static string TempDir()
    {
        // A GUID in the name gives each call a new, empty directory.
        var dir = Path.Combine(Path.GetTempPath(), "tests-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        return dir;
    }
}

// Answers the dialogs a program shows while it runs: Mono's message box and file dialog are Forms.
static class Dialogs
{
    /// <summary>
    /// Returns the captions of the message boxes it closed, in the order they were closed. The save
    /// dialog is filled only when saveAs is given.
    /// </summary>
    public static List<string> Answer(DialogResult answer, Action action, string saveAs = null, Action onTick = null)
    {
        var captions = new List<string>();
        // A Windows Forms timer ticks on this thread's message loop, so its handler still runs
        // every 50 ms while action is blocked inside a modal dialog's loop.
        var timer = new Timer { Interval = 50 };
        timer.Tick += (s, e) =>
        {
            // Forms are matched by their type name. Each query is copied with ToList first,
            // because closing a form removes it from OpenForms.
            foreach (var box in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList())
            {
                captions.Add(box.Text);
                box.DialogResult = answer;
                box.Close();
            }
            foreach (var dialog in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "DialogForm" && saveAs != null).ToList())
            {
                var controls = dialog.Controls.Cast<Control>().ToList();
                var label = controls.OfType<Label>().First(l => l.Text == "File name:");
                // The file-name box is the plain ComboBox, with subclasses excluded, whose top is
                // nearest the "File name:" label.
                controls.OfType<ComboBox>().Where(c => c.GetType() == typeof(ComboBox)).OrderBy(c => Math.Abs(c.Top - label.Top)).First().Text = saveAs;
                controls.OfType<Button>().First(b => b.Text == "Save").PerformClick();
            }
            if (onTick != null) onTick();
        };
        timer.Start();
        try { action(); }
        finally { timer.Stop(); }
        return captions;
    }
}
