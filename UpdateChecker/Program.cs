/*
 * Reads a version and three 0/1 flags from the command line, then opens the settings dialog, or
 * checks quietly and shows a window only when an update exists, or checks behind a wait window and
 * always shows the outcome. Any unhandled exception is written to a log in the temp folder and
 * ends the process with -1.
 */
using System;
using System.Windows.Forms;
using System.Text;
using System.IO;

namespace UpdateChecker
{
	
	class Program
	{
		[STAThread]
		static void Main()
		{
			// Registered before anything else, so failures in every later step are logged.
			System.AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);

			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);

			// Index 0 is the program's own path, so four arguments must follow: version,
			// config-only, silent and 32-bit; for example "12.0.3 0 1 0" is a silent 64-bit check.
			// With fewer, the program ends without a word.
			string[] args = System.Environment.GetCommandLineArgs();
			if ( args.Length < 5 )
			{
				return;
			}
			string version = args[1];

            // Only the exact text 1 turns a flag on; any other value leaves it off.
            bool config_only = args[2] == "1";
			bool is_silent = args[3] == "1";
            bool is_32_bit = args[4] == "1";

			Form frm = null;
			ProxyDetails proxy = Checker.get_proxy();

            // config only means we should configure the update checker, not do one
            if (!config_only)
            {
                // not config
                if (is_silent)
                {
                    // silent updater case
                    CheckResult result = Checker.check_for_update(version, proxy, is_32_bit);
                    // A failed check also leaves update_available false, so a silent check that
                    // fails exits without showing anything.
                    if (result.update_available)
                    {
                        frm = new UpdateForm(result, proxy);
                    }
                    else
                    {
                        // Exit ends the process at once with code 0, so this path never reaches
                        // Application.Run.
                        System.Environment.Exit(0);
                    }
                }
                else
                {
                    // regular checker case, may show credentials dialog if needed
                    if (Checker.uses_credentials())
                    {
                        // Credentials are asked before the check so the proxy already holds them
                        // when the connection is built.
                        CredentialsForm credentials_frm = new CredentialsForm(proxy);
                        credentials_frm.ShowDialog();
                    }
                    frm = Checker.visible_check(version, proxy, is_32_bit);
                }
            }
            else
            {
                // config only, doesn't actually check for updates
                frm = new ConfigureForm(version, is_32_bit);
            }

			if ( frm != null ) // always should be non-null, but just in case
			{
				Application.Run(frm);
			}
		}

		static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
		{
			try
			{
				StringBuilder sb = new StringBuilder();
				sb.AppendLine("An unexpected error occurred while trying to check for updates!");
				sb.AppendLine("Command line was: " + System.Environment.CommandLine);
				sb.AppendLine("Error details are:");
				sb.AppendLine();
				Exception ex = e.ExceptionObject as Exception;
				if ( ex == null )
				{
					sb.AppendLine("No exception data!");
				}
				else
				{
					sb.AppendLine(ex.Message);
					sb.AppendLine(ex.StackTrace);
				}
				string filename = Path.GetTempPath() + @"\oblazo_update_error_log.txt";
                if (File.Exists(filename))
                {
                    File.Delete(filename);
                }
				File.WriteAllText(filename, sb.ToString());			
			}
			catch
			{
			}
			// The empty catch swallows any failure to write the log, so the process still exits
			// with -1.
			System.Environment.Exit(-1);
		}

	}
}
