using System;
using System.ServiceProcess;
using System.Windows.Forms;
using Melvevio.IIS;

namespace RestartIISExample
{
	/// <summary>
	/// Example use of the Restart IIS dialog: shows it and, once it has closed, prints the state
	/// of the two services it restarts.
	/// </summary>
	static class Program
	{
		[STAThread]
		static void Main()
		{
			Application.EnableVisualStyles();
			new RestartIIS().ShowDialog();
			foreach (string name in new string[] { "IISAdmin", "W3SVC" })
				Console.WriteLine("{0}: {1}", name, new ServiceController(name).Status);
		}
	}
}
