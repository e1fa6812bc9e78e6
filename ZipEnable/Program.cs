using System;
using System.Windows.Forms;

namespace ZipEnable
{
	static class Program
	{
		/// <summary>
		/// Loads the settings and opens the Advanced Settings window at its first tab.
		/// </summary>
		[STAThread]
		static void Main()
		{
			Application.EnableVisualStyles();
			Settings settings = new Settings();
			settings.Load();
			Application.Run(new AdvancedSettings(settings, AdvancedSettings.Tab.BrowserExcl));
		}
	}
}
