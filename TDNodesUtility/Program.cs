using System;
using System.Linq;
using System.Windows.Forms;

namespace TDNodesUtility
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // Get the nodes file, if any, from the command line. The first parameter is the application name,
            // so the second is the nodes file, if any
            string[] args = Environment.GetCommandLineArgs();
            var file = "";
            if (args.Length >= 2) { file = args[1]; }
            Application.Run(new InstallNodesForm(file) { StartPosition = FormStartPosition.CenterScreen });
        }
    }
}
