using System;
using System.Windows.Forms;

namespace GraphViewer
{
	static class Program
	{
		/// <summary>
		/// Shows the graph file named on the command line, or asks for one.
		/// </summary>
		[STAThread]
		static void Main(string[] args)
		{
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);
			Application.Run(args.Length > 0 ? new GraphForm(args[0]) : new GraphForm());
		}
	}
}
