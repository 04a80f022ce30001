/*
 * Tests for the authorisation-failure report. They write XML logs with chosen last-write times
 * into a temporary folder, build reports from that folder at several period sizes, and save one
 * report through Utils.SaveFile. Each failure is counted under its category and under the period
 * of its file's last-write time, as formatted by ReportForm.Period. They also check the status
 * label after a successful save and after a failed one.
 */
using System;
using System.IO;
using System.Windows.Forms;
using AuthorisationFailureReport;
using Xunit;

public class AuthorisationFailureReportTests
{
    const string Exceeded = "<xml12d xmlns='urn:log'><errors><error>ConnectLan() The user maximum of the CodeMeter license is reached, Error 212.</error></errors></xml12d>";
    const string NoNodes = "<xml12d xmlns='urn:log'><license_data><nodes><children><errors><error>File c:\\nodes.4d does not exist</error></errors></children></nodes></license_data></xml12d>";

    /// <summary>
    /// Writes a log under dir, creating any subfolder named in it, then sets its last-write time:
    /// the report buckets each failure by that time, not by anything inside the file.
    /// </summary>
    static void Log(string dir, string name, string content, DateTime time)
    {
        var file = Path.Combine(dir, name);
        Directory.CreateDirectory(Path.GetDirectoryName(file));
        File.WriteAllText(file, content);
        File.SetLastWriteTime(file, time);
    }

    [Fact]
    public void ReportsAFolderAndSavesTheReport()
    {
        var dir = Run.TempDir();
        Log(dir, "a.xml", Exceeded, new DateTime(2026, 12, 1, 10, 15, 0));
        Log(dir, "b.xml", Exceeded, new DateTime(2026, 12, 1, 10, 15, 40));
        // Logs in subfolders are counted too, and this one's error falls under a second category.
        Log(dir, "sub/c.xml", NoNodes, new DateTime(2026, 12, 3, 8, 0, 0));
        // Neither this unmatched error text nor the non-XML text file shows up, and the report's
        // range still ends at the last matching failure, before these later files.
        Log(dir, "clean.xml", "<xml12d xmlns='urn:log'><errors><error>other</error></errors></xml12d>", new DateTime(2026, 12, 10));
        Log(dir, "notes.txt", "not xml", new DateTime(2026, 12, 20));
        using (var form = new ReportForm())
        {
            // In Minutes mode the two logs written forty seconds apart share the 10:15 bucket with
            // a count of 2, while the subfolder log has its own category with 1.
            var report = form.Report(dir, Mode.Minutes);
            Assert.Equal(string.Join(Environment.NewLine, "Authorisation failures from 2026-12-01 10:15 to 2026-12-03 08:00, by Minutes", "",
                "Max licenses reached", "    2026-12-01 10:15    2", "", "No nodes.4d file found", "    2026-12-03 08:00    1", ""), report);
            // Days mode folds the same two logs into a single day bucket, still counting 2.
            Assert.Contains("    2026-12-01    2", form.Report(dir, Mode.Days));

            var saved = Path.Combine(dir, "report");
            // AddExtension appends ReportForm.ReportExtension, which the next assert shows to be
            // .txt.
            Utils.SaveFile(Utils.AddExtension(saved, ReportForm.ReportExtension), report, form.StatusLabel);
            Assert.Equal(report, File.ReadAllText(saved + ".txt"));
            Assert.Equal("✔ File successfully saved to: " + saved + ".txt", form.StatusLabel.Text);

            // A folder whose only log holds no errors gives a single line naming that folder
            // instead of a report.
            Log(dir, "clean/ok.xml", "<xml12d/>", new DateTime(2026, 12, 4));
            Assert.Equal("No authorisation failures found in " + Path.Combine(dir, "clean"), form.Report(Path.Combine(dir, "clean"), Mode.Days));
        }
    }

    [Fact]
    public void PeriodsFollowTheMode()
    {
        var time = new DateTime(2026, 12, 17, 9, 41, 5);
        // Hours drops minutes and seconds, Days keeps only the date, and Months keeps year and
        // month.
        Assert.Equal("2026-12-17 09:41", ReportForm.Period(time, Mode.Minutes));
        Assert.Equal("2026-12-17 09:00", ReportForm.Period(time, Mode.Hours));
        Assert.Equal("2026-12-17", ReportForm.Period(time, Mode.Days));
        // Weeks are labelled by their first day: a time three days after it and a midnight six
        // days after it both map to the same week.
        Assert.Equal("week of 2026-12-14", ReportForm.Period(time, Mode.Weeks));
        Assert.Equal("week of 2026-12-14", ReportForm.Period(new DateTime(2026, 12, 20), Mode.Weeks));
        Assert.Equal("2026-12", ReportForm.Period(time, Mode.Months));
    }

    [Fact]
    public void AFailedSaveSaysSo()
    {
        var label = new Label();
        // The folder named missing is never created, so the write fails.
        var file = Path.Combine(Run.TempDir(), "missing", "report.txt");
        // SaveFile shows one message box captioned Save error; Dialogs.Answer dismisses it with OK
        // and returns its caption.
        Assert.Equal(new[] { "Save error" }, Dialogs.Answer(DialogResult.OK, () => Utils.SaveFile(file, "text", label)));
        Assert.Equal("✘ File failed saving to path: " + file, label.Text);
    }
}
