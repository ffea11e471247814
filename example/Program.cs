using System;
using System.IO;
using System.Windows.Forms;
using System.Xml;

using TELTATRO.AppKit;
using TELTATRO.CoreKit;
using TELTATRO.ExceptionReportingKit;

namespace ExceptionReportExample
{
	/// <summary>
	/// The host's application; creating it makes it Application.Shared.
	/// </summary>
	class ExampleApplication : TELTATRO.AppKit.Application
	{
	}

	/// <summary>
	/// Reads the file named on the command line and reports the exception when that fails.
	/// Usage: ExceptionReportExample.exe FILE [--unhandled]
	/// </summary>
	static class Program
	{
		[STAThread]
		static void Main(string[] args)
		{
			new ExampleApplication();
			GlobalVariables.ProgramTitle = "Exception Report Example";
			try {
				Console.Write(File.ReadAllText(args[0]));
			} catch (Exception ex) {
				using (ReportExceptionDialog dlg = new ReportExceptionDialog()) {
					dlg.Error = ex;
					dlg.IsUnhandledException = args.Length > 1 && args[1] == "--unhandled";
					if (dlg.Run(null) == DialogResult.OK) {
						// A real host would send the report here.
						((XmlDocument)dlg.ExceptionLog.TryGetProperty(new PropertyPath("prop/RawXml"), null)).Save(Console.Out);
						Console.WriteLine();
					} else {
						Console.WriteLine("Nothing was sent.");
					}
				}
			}
		}
	}
}
