/*
 * Tests the wizard's start and its pages on fresh seed copies. Each page is shown modally with one
 * queued answer that sets its controls and presses a button. The Direction in the shared settings
 * tells which button closed the page.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Melvevio.MetabaseUtl;
using Microsoft.Win32;
using Xunit;
using ZipEnableWizard;
using Settings = ZipEnableWizard.Settings;

namespace Tests
{
	public class WizardTests
	{
		MetaUtl mu = new MetaUtl();

		public WizardTests()
		{
			Copies.Make();
		}

		static void Show(Form page, Action<Form> answer)
		{
			Copies.Answer(answer);
			page.ShowDialog();
		}

		static Action<Form> Press(string button)
		{
			return f => f.Press(button);
		}

		[Fact]
		public void UnlicensedTheStartWarnsAndStartsZipEnableOnlyOnce()
		{
			string opened = null;
			// With no licence, the first form shown is titled as the wizard; closing it with OK
			// lets the start go on to launch ZipEnable.
			Copies.Answer(f => { opened = f.Text; f.DialogResult = DialogResult.OK; });
			typeof(Welcome).Assembly.EntryPoint.Invoke(null, null);
			Assert.Equal("ZipEnable Configuration Wizard", opened);
			string child = null;
			// Polls /proc for up to 50 × 100 ms, about five seconds, for a process whose
			// NUL-terminated command line ends in bin/ZipEnable.exe, then kills that process.
			for (int wait = 0; child == null && wait < 50; wait++, Thread.Sleep(100))
				child = Directory.GetDirectories("/proc").Where(p => Path.GetFileName(p).All(char.IsDigit))
					.FirstOrDefault(p => File.Exists(p + "/cmdline") && File.ReadAllText(p + "/cmdline").EndsWith("bin/ZipEnable.exe\0"));
			Assert.NotNull(child);
			System.Diagnostics.Process.GetProcessById(int.Parse(Path.GetFileName(child))).Kill();

			// With the named mutex already held, the start shows a message titled ZipEnableWizard
			// instead.
			using (new Mutex(true, "ZipEnableWizard.Mutex"))
			{
				Copies.Answer(f => { opened = f.Text; f.DialogResult = DialogResult.OK; });
				typeof(Welcome).Assembly.EntryPoint.Invoke(null, null);
			}
			Assert.Equal("ZipEnableWizard", opened);
		}

		[Fact]
		public void ThePagesEditTheSettingsAndKeepTheirEditsOnTheWayBack()
		{
			Settings s = new Settings();
			s.Load();
			Show(new Welcome(s), Press("next"));
			Assert.Equal(Direction.Next, s.dir);
			// Both pages are built once and shown again after Back, and they share one Settings
			// with each other and with the later Save.
			Form stat = new ConfigureCompression(s, Settings.CompType.Static), dyn = new ConfigureCompression(s, Settings.CompType.Dynamic);
			Show(stat, f =>
			{
				f.Get<CheckBox>("enable").Checked = false;
				f.Get<NumericUpDown>("level").Value = 9;
				f.Get<ListBox>("included").SelectedItem = "css";
				f.Press("toSupported");
				f.Get<CheckedListBox>("sites").SetItemChecked(1, true);
				f.Press("next");
			});
			Show(dyn, f =>
			{
				f.Get<NumericUpDown>("level").Value = 3;
				f.Get<ListBox>("supported").SelectedItem = "asp";
				f.Press("toIncluded");
				f.Get<CheckedListBox>("sites").SetItemChecked(0, true);
				f.Press("back");
			});
			// Back still stores the page: the dynamic value holds the included exe,asp before the
			// bar and the supported dll after it.
			Assert.Equal(Direction.Back, s.dir);
			Assert.Equal(new[] { "exe,asp|dll" }, new[] { Copies.Reg("DynamicFileExt") });
			decimal level = 0;
			// Showing the same page object again shows level 9 once more.
			Show(stat, f => { level = f.Get<NumericUpDown>("level").Value; f.Press("next"); });
			Assert.Equal(9, level);
			Show(dyn, Press("next"));
			s.Save();
			Show(new Finished(s), Press("finish"));
			Assert.Equal(Direction.Finish, s.dir);

			// css moved to the supported side of the static value; the supported list is what
			// reaches deflate's HcFileExtensions below.
			Assert.Equal("js|htm,html,txt,css", Copies.Reg("StaticFileExt"));
			string[] keys = { "deflate", "gzip", "Parameters" };
			Assert.All(keys, k => Assert.Equal(new object[] { false, false, true }, new[] { "HcDoStaticCompression", "HcDoOnDemandCompression", "HcDoDynamicCompression" }.Select(n => mu.GetPropertyValue("W3SVC/Filters/Compression/" + k, n))));
			Assert.Equal(new object[] { 9, 3 }, new[] { "HcOnDemandCompLevel", "HcDynamicCompressionLevel" }.Select(n => mu.GetPropertyValue("W3SVC/Filters/Compression/gzip", n)));
			Assert.Equal(new object[] { "htm", "html", "txt", "css" }, mu.GetPropertyValue("W3SVC/Filters/Compression/deflate", "HcFileExtensions"));
			Assert.Equal("dll", mu.GetPropertyValue("W3SVC/Filters/Compression/gzip", "HcScriptFileExtensions"));
			// Site index 1 was checked for static and index 0 for dynamic, so site 1 gets dynamic
			// only and site 2 static only.
			Assert.Equal(new object[] { false, true, true, false }, new[] { "1", "2" }.SelectMany(n => new[] { "DoStaticCompression", "DoDynamicCompression" }.Select(p => mu.GetPropertyValue("W3SVC/" + n + "/Root", p))));
		}

		[Fact]
		public void TheExtensionListsLoadFromTheRegistryAndAValueWithoutBarIsReported()
		{
			Settings s = new Settings();
			s.Load();
			Assert.Equal(new object[] { "css", "js", "htm", "html", "txt" }, s.extensions[0, 0].ToArray().Concat(s.extensions[0, 1].ToArray()));
			// A value without the bar that separates the two lists makes Load report it in a
			// message titled Load Settings.
			Registry.LocalMachine.OpenSubKey("SOFTWARE\\Melvevio\\ZipEnable", true).SetValue("DynamicFileExt", "asp,dll");
			string reported = null;
			Copies.Answer(f => { reported = f.Text; f.DialogResult = DialogResult.OK; });
			new Settings().Load();
			Assert.Equal("Load Settings", reported);
		}
	}
}
