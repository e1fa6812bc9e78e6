using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using Microsoft.Win32;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
	/// <summary>
	/// Each test works on a writable copy of the seed metabase and of the seeded registry, and
	/// answers the dialogs the program opens from a timer, as a user would.
	/// </summary>
	static class Copies
	{
		public static readonly string Top = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..");

		static Copies()
		{
			// Mono reads this once, at the first use of the registry.
			Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(Path.GetTempPath(), Path.GetRandomFileName()));
		}

		public static void Make()
		{
			string file = Path.GetTempFileName();
			File.Copy(Path.Combine(Top, "stubs/metabase.xml"), file, true);
			Environment.SetEnvironmentVariable("IIS_METABASE", file);
			string seed = Path.Combine(Top, "registry/LocalMachine/");
			foreach (string values in Directory.GetFiles(seed, "values.xml", SearchOption.AllDirectories))
				using (RegistryKey key = Registry.LocalMachine.CreateSubKey(Path.GetDirectoryName(values).Substring(seed.Length)))
				{
					foreach (string name in key.GetValueNames())
						key.DeleteValue(name);
					foreach (XElement value in XDocument.Load(values).Root.Elements())
						key.SetValue((string)value.Attribute("name"), value.Value);
				}
		}

		public static object Reg(string name, string key = "")
		{
			return Registry.LocalMachine.OpenSubKey("SOFTWARE\\Melvevio\\ZipEnable" + key).GetValue(name);
		}

		/// <summary>
		/// Runs each answer on the next form that opens, the last one open first; the timer it gives
		/// back stops the answers a run did not need.
		/// </summary>
		public static Timer Answer(params Action<Form>[] answers)
		{
			int next = 0;
			Form last = Application.OpenForms.Cast<Form>().LastOrDefault();
			Timer timer = new Timer { Interval = 100 };
			timer.Tick += delegate
			{
				Form top = Application.OpenForms.Cast<Form>().LastOrDefault();
				if (top == null || top == last || !top.Visible)
					return;
				last = top;
				if (next == answers.Length - 1)
					timer.Stop();
				// Run from the message loop, so the timer goes on while the answer opens a dialog.
				top.BeginInvoke(answers[next++], top);
			};
			timer.Start();
			return timer;
		}

		public static Action<Form> Type(string text)
		{
			return f =>
			{
				f.Controls.OfType<TextBox>().First().Text = text;
				f.AcceptButton.PerformClick();
			};
		}

		public static Action<Form> Say(DialogResult result)
		{
			return f => f.DialogResult = result;
		}

		public static T Get<T>(this Form form, string name)
		{
			return (T)(object)form.Controls.Find(name, true)[0];
		}

		public static void Press(this Form form, string name)
		{
			form.Get<Button>(name).PerformClick();
		}
	}
}
