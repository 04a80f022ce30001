/*
 * Scans every file under a chosen folder, loads those that parse as XML and passes each to a
 * single ErrorFinder together with the file's last-write time. It then prints a count of the
 * failures found, grouped by failure type and by time period. The Report button drives the whole
 * path: Finder is cleared, filled file by file, then read back through Errors, Types, MinDate and
 * MaxDate. Period turns each error time into a text key for the chosen Mode. Save writes whatever
 * text the report box currently holds.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml;

namespace AuthorisationFailureReport
{
    // The main window: pick a folder of licence logs and a period, report the authorisation failures, save the report.
    class ReportForm : Form
    {
        /// <summary>
        /// Appended to the chosen file name by Save and used in the dialog filter, which lists only
        /// files ending in it.
        /// </summary>
        public const string ReportExtension = ".txt";

        public TextBox FolderBox = new TextBox { Left = 80, Top = 12, Width = 430 };
        /// <summary>
        /// DropDownList stops the user from typing, so the selected item is always one of the Mode
        /// values added in the constructor.
        /// </summary>
        public ComboBox ModeBox = new ComboBox { Left = 80, Top = 42, Width = 150, DropDownStyle = ComboBoxStyle.DropDownList };
        public TextBox ReportBox = new TextBox { Left = 12, Top = 74, Width = 580, Height = 300, Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, Font = new Font(FontFamily.GenericMonospace, 9) };
        public Label StatusLabel = new Label { Left = 12, Top = 415, Width = 580 };

        /// <summary>
        /// Carries the errors and their date range from the scan loop to the formatting step of
        /// Report.
        /// </summary>
        private ErrorFinder Finder = new ErrorFinder();

        public ReportForm()
        {
            this.Text = "Authorisation Failure Report";
            this.ClientSize = new Size(604, 440);

            Button BrowseButton = new Button { Text = "Browse...", Left = 517, Top = 10, Width = 75 };
            Button ReportButton = new Button { Text = "Report", Left = 240, Top = 40, Width = 75 };
            Button SaveButton = new Button { Text = "Save...", Left = 12, Top = 382, Width = 75 };
            BrowseButton.Click += (sender, e) => this.Browse();
            // The report runs on the UI thread inside the click handler, so the window does not
            // respond while a large folder is being scanned.
            ReportButton.Click += (sender, e) => this.ReportBox.Text = this.Report(this.FolderBox.Text, (Mode)this.ModeBox.SelectedItem);
            SaveButton.Click += (sender, e) => this.Save();

            foreach (Mode mode in Enum.GetValues(typeof(Mode)))
                this.ModeBox.Items.Add(mode);
            // Days is preselected so the cast of SelectedItem in the Report handler always has a
            // Mode to unbox.
            this.ModeBox.SelectedItem = Mode.Days;

            this.Controls.AddRange(new Control[] {
                new Label { Text = "Folder:", Left = 12, Top = 15, Width = 65 }, this.FolderBox, BrowseButton,
                new Label { Text = "Period:", Left = 12, Top = 45, Width = 65 }, this.ModeBox, ReportButton,
                this.ReportBox, SaveButton, this.StatusLabel });
        }

        private void Browse()
        {
            // The dialog opens at the folder already typed in the box, and the box changes only
            // when the user confirms with OK.
            FolderBrowserDialog Dialog = new FolderBrowserDialog { Description = "Select the folder of licence log files", SelectedPath = this.FolderBox.Text };
            if (Dialog.ShowDialog(this) == DialogResult.OK)
                this.FolderBox.Text = Dialog.SelectedPath;
        }

        // Finds the failures in every XML file under the folder and counts them by type and period
        public string Report(string Folder, Mode Mode)
        {
            // Clearing first means each report counts only the folder just scanned, not the
            // folders of earlier reports.
            this.Finder.Clear();
            foreach (string FileName in Utils.GetFilesRecursively(Folder))
            {
                // A null resolver keeps the loader from fetching external DTDs or entities that a
                // file refers to.
                XmlDocument Document = new XmlDocument { XmlResolver = null };
                try
                {
                    // Only XmlException is caught, so files that are not well-formed XML are
                    // skipped, while other load errors, such as an unreadable file, propagate out
                    // of Report.
                    Document.Load(FileName);
                }
                catch (XmlException)
                {
                    continue; // not a log file
                }
                XmlNamespaceManager Manager = new XmlNamespaceManager(Document.NameTable);
                // The root element's namespace is bound to the prefix NS, so queries run with this
                // manager can name elements in that namespace.
                Manager.AddNamespace("NS", Document.DocumentElement.NamespaceURI);
                this.Finder.FindErrors(new ErrorFinder.ErrorParameters { Root = Document, Manager = Manager, Datetime = File.GetLastWriteTime(FileName) });
            }

            // An empty finder produces a one-line message in place of a header with no sections.
            if (this.Finder.IsEmpty())
                return "No authorisation failures found in " + Folder;

            MultiDictionary Counts = new MultiDictionary();
            // Each error is recorded under its message, keyed by the text of the period its time
            // falls in; GetData later returns those periods paired with the int that is printed
            // beside them.
            foreach (Error Error in this.Finder.Errors)
                Counts.Add(Error.Message, Period(Error.Time, Mode));

            StringBuilder Text = new StringBuilder();
            // The header gives the finder's earliest and latest dates and the name of the chosen
            // mode.
            Text.AppendLine(string.Format("Authorisation failures from {0:yyyy-MM-dd HH:mm} to {1:yyyy-MM-dd HH:mm}, by {2}", this.Finder.MinDate, this.Finder.MaxDate, Mode));
            // Sections follow the order of Finder.Types, and each type is looked up in Counts by
            // name, so a type prints periods only if it matches the messages recorded above.
            foreach (string Type in this.Finder.Types)
            {
                Text.AppendLine();
                Text.AppendLine(Type);
                foreach (KeyValuePair<string, int> Count in Counts.GetData(Type))
                    Text.AppendLine(string.Format("    {0}    {1}", Count.Key, Count.Value));
            }
            return Text.ToString();
        }

        // The period of Mode that a time falls in, written so that periods sort by time
        public static string Period(DateTime Time, Mode Mode)
        {
            // The invariant culture keeps the Gregorian calendar and Western digits whatever the
            // user's regional settings are.
            switch (Mode)
            {
                case Mode.Minutes:
                    return Time.ToString("yyyy-MM-dd HH:mm", CultureInfo.InvariantCulture);
                case Mode.Hours:
                    // HH:00 keeps the hour and writes the minutes as literal zeros, so 15:42 and
                    // 15:07 fall into the same period, 15:00.
                    return Time.ToString("yyyy-MM-dd HH:00", CultureInfo.InvariantCulture);
                case Mode.Days:
                    return Time.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
                case Mode.Weeks:
                    // Weeks start on Monday: DayOfWeek counts Sunday as 0, so (day + 6) % 7 is the
                    // number of days back to Monday, which is 6 for a Sunday, 0 for a Monday and 2
                    // for a Wednesday. Date drops the time of day first.
                    return "week of " + Time.Date.AddDays(-(((int)Time.DayOfWeek + 6) % 7)).ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
                // Any Mode value not listed above falls through to a year-month key.
                default:
                    return Time.ToString("yyyy-MM", CultureInfo.InvariantCulture);
            }
        }

        private void Save()
        {
            SaveFileDialog Dialog = new SaveFileDialog { Title = "Save the report", Filter = "Text files|*" + ReportExtension };
            // Cancelling the dialog writes nothing. On OK, the name goes through
            // Utils.AddExtension with the report extension, and the current report box text is
            // saved with StatusLabel passed along.
            if (Dialog.ShowDialog(this) == DialogResult.OK)
                Utils.SaveFile(Utils.AddExtension(Dialog.FileName, ReportExtension), this.ReportBox.Text, this.StatusLabel);
        }
    }
}
