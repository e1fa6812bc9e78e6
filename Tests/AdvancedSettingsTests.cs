/*
 * Drives the Advanced Settings window through its buttons, as a user would, and checks what each
 * tab writes to the registry and the metabase. Every Open reseeds both stores through Copies.Make
 * before it loads the settings, so each test, and each reopening within one, starts from the seed
 * values. Dialogs that a button press opens are answered ahead of time with Copies.Answer, which
 * must be called before that press. Apply writes while the window stays open; OK and Cancel close
 * it.
 */
using System.Globalization;
using System.Linq;
using System.ServiceProcess;
using System.Threading;
using System.Windows.Forms;
using Melvevio.MetabaseUtl;
using Xunit;
using ZipEnable;
using ListView = LidorSystems.IntegralUI.Lists.ListView;
using ListViewItem = LidorSystems.IntegralUI.Lists.ListViewItem;
using Timer = System.Windows.Forms.Timer;

namespace Tests
{
	public class AdvancedSettingsTests
	{
		MetaUtl mu = new MetaUtl();

		/// <summary>
		/// Reseeds the stores, then loads the settings and shows the window modelessly at the given
		/// tab, so that its controls can be read and pressed directly.
		/// </summary>
		AdvancedSettings Open(AdvancedSettings.Tab tab)
		{
			Copies.Make();
			Settings settings = new Settings();
			settings.Load();
			AdvancedSettings form = new AdvancedSettings(settings, tab);
			form.Show();
			return form;
		}

		static string[] Texts(ListView list)
		{
			return list.Items.Cast<ListViewItem>().Select(i => i.Text).ToArray();
		}

		/// <summary>
		/// Reads a value under the compression filter key, where key is a scheme such as gzip or
		/// the Parameters key.
		/// </summary>
		object Compression(string key, string name)
		{
			return mu.GetPropertyValue("W3SVC/Filters/Compression/" + key, name);
		}

		[Fact]
		public void BrowserExclusionsAreEditedAndSavedOnApply()
		{
			AdvancedSettings form = Open(AdvancedSettings.Tab.BrowserExcl);
			ListView exclusions = form.Get<ListView>("exclusions"), extensions = form.Get<ListView>("extensions");
			// The seeded patterns, in the order the list shows them.
			Assert.Equal(new[] { "*Mac_PowerPC*", "*MSIE 4.*", "*MSIE 5.*", "*Opera 6*", "Mozilla/4*!*MSIE*", "Netscape6/*!*MSIE*" }, Texts(exclusions));

			// The first answer leaves the text empty and the second repeats a pattern already in
			// the list; each is refused with a message that Say(OK) closes, so only *Opera 7* is
			// stored.
			Copies.Answer(Copies.Type(""), Copies.Say(DialogResult.OK), Copies.Type("*MSIE 5.*"), Copies.Say(DialogResult.OK), Copies.Type("*Opera 7*"));
			form.Press("add");
			Assert.Equal("*Opera 7*", exclusions.SelectedItem.Text);
			// A pattern with no extensions shows a single placeholder row.
			Assert.Equal("No Extensions.", extensions.Items[0].Text);
			Copies.Answer(Copies.Type("js"));
			form.Press("addFileExt");
			Copies.Answer(Copies.Type("css"));
			form.Press("addFileExt");
			// Items[1] is js here: typing css is refused as a duplicate, and then xml replaces js,
			// which leaves css and xml.
			extensions.SelectedItem = extensions.Items[1];
			Copies.Answer(Copies.Type("css"), Copies.Say(DialogResult.OK), Copies.Type("xml"));
			form.Press("editFileExt");
			Assert.Equal(new[] { "css", "xml" }, Texts(extensions));
			// Renaming the selected *Opera 7* keeps its extensions, as the saved css and xml
			// values below show.
			Copies.Answer(Copies.Type("*Opera 8*"));
			form.Press("edit");
			Assert.Equal("*Opera 8*", Texts(exclusions)[4]);

			// Items[2] is *MSIE 5.*, which already holds css and xml; its css is removed, then
			// *Mac_PowerPC* is removed entirely before Apply.
			exclusions.SelectedItem = exclusions.Items[2];
			Assert.Equal(new[] { "css", "xml" }, Texts(extensions));
			extensions.SelectedItem = extensions.Items[0];
			form.Press("removeFileExt");
			exclusions.SelectedItem = exclusions.Items[0];
			form.Press("remove");
			form.Press("apply");

			// Each extension is a value under BrowserExclusions that holds its patterns joined by
			// tabs; a missing value gives null.
			string[] Patterns(string ext) => ((string)Copies.Reg(ext, "\\BrowserExclusions"))?.Split('\t').OrderBy(p => p).ToArray();
			Assert.Equal(new[] { "*MSIE 4.*", "*Opera 8*", "Mozilla/4*!*MSIE*" }, Patterns("css"));
			Assert.Equal(new[] { "*MSIE 4.*", "*MSIE 5.*", "*Opera 8*" }, Patterns("xml"));
			// Patterns without extensions are stored under [NOEXT], and no value named * is
			// written.
			Assert.Equal(new[] { "*Opera 6*" }, Patterns("[NOEXT]"));
			Assert.Null(Patterns("*"));
			form.Close();
		}

		[Fact]
		public void TheProgramOpensTheWindowOnTheStoredSettings()
		{
			Copies.Make();
			object[] seen = null;
			// The answer is queued before the program starts; it reads the main window's controls
			// and closes the window so that the entry point returns.
			Copies.Answer(f =>
			{
				seen = new object[] { f.Get<ListView>("exclusions").Items.Count, f.Get<TrackBar>("cpuThreshold").Value, f.Get<TextBox>("maxDiskSpace").Text,
					f.Get<TrackBar>("gzipPriority").Value, f.Get<TrackBar>("deflatePriority").Value, f.Get<TabControl>("tabs").SelectedIndex };
				f.Close();
			});
			typeof(AdvancedSettings).Assembly.EntryPoint.Invoke(null, null);
			// Six seeded patterns, threshold 80, disk space 95 and priorities 4 and 3, with the
			// first tab selected.
			Assert.Equal(new object[] { 6, 80, "95", 4, 3, 0 }, seen);
		}

		[Fact]
		public void RolloffIsSavedToTheRegistryAndRestored()
		{
			// The stored "80.0" reads the same where a comma is the decimal separator.
			CultureInfo culture = Thread.CurrentThread.CurrentCulture;
			Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
			// Answers any message shown while the window loads under the German culture; the timer
			// is stopped once Open returns, so it answers nothing later.
			Timer box = Copies.Answer(Copies.Say(DialogResult.OK));
			AdvancedSettings form = Open(AdvancedSettings.Tab.Rolloff);
			box.Stop();
			Thread.CurrentThread.CurrentCulture = culture;
			Assert.Equal(80, form.Get<TrackBar>("cpuThreshold").Value);
			form.Get<TrackBar>("cpuThreshold").Value = 60;
			form.Press("apply");
			// Apply stores the rolloff switch and the threshold as strings, 60 as 60.0; the
			// defaults are 0 and 85.0.
			Assert.Equal(new[] { "1", "60.0" }, new[] { Copies.Reg("CpuRolloffEnabled"), Copies.Reg("CpuRolloffThreshold") });
			form.Press("restoreDefRolloff");
			form.Press("apply");
			Assert.Equal(new[] { "0", "85.0" }, new[] { Copies.Reg("CpuRolloffEnabled"), Copies.Reg("CpuRolloffThreshold") });
			form.Close();
		}

		[Fact]
		public void CacheSizeIsStoredInBytesAndANonNumberIsReported()
		{
			AdvancedSettings form = Open(AdvancedSettings.Tab.Cache);
			form.Get<TextBox>("cacheDir").Text = "d:\\cache";
			form.Get<TextBox>("maxDiskSpace").Text = "50";
			form.Get<TextBox>("diskFree").Text = "128";
			form.Press("apply");
			// The megabyte box is stored in bytes: 50 × 1024 × 1024 = 52428800. The other two
			// values pass through as given.
			Assert.Equal(new object[] { "d:\\cache", 52428800, 128 }, new[] { Compression("Parameters", "HcCompressionDirectory"),
				Compression("Parameters", "HcMaxDiskSpaceUsage"), Compression("Parameters", "HcFilesDeletedPerDiskFree") });

			// A non-number and 2048 are each refused with a message: Apply stays enabled and the
			// stored size keeps 52428800.
			foreach (string bad in new[] { "lots", "2048" })
			{
				form.Get<TextBox>("maxDiskSpace").Text = bad;
				Copies.Answer(Copies.Say(DialogResult.OK));
				form.Press("apply");
				Assert.True(form.Get<Button>("apply").Enabled);
				Assert.Equal(52428800, Compression("Parameters", "HcMaxDiskSpaceUsage"));
			}

			form.Press("restoreDefCache");
			form.Press("apply");
			Assert.Equal("%Windir%\\IIS Temporary Compressed Files", Compression("Parameters", "HcCompressionDirectory"));
			// Restoring the cache defaults also turns disk-space limiting off.
			Assert.Equal(false, Compression("Parameters", "HcDoDiskSpaceLimiting"));
			form.Close();
		}

		[Fact]
		public void CompressionExclusionsAreSavedAndRestored()
		{
			AdvancedSettings form = Open(AdvancedSettings.Tab.CompExcl);
			string[] names = { "HcNoCompressionForHttp10", "HcNoCompressionForProxies", "HcNoCompressionForRange" };
			// Enabling HTTP 1.0 agents and proxies clears their HcNoCompressionFor values, and
			// disabling range requests sets its value; the defaults flip all three.
			form.Get<RadioButton>("enable10Agents").Checked = form.Get<RadioButton>("enableProxies").Checked = form.Get<RadioButton>("disableRangeReqs").Checked = true;
			form.Press("apply");
			Assert.Equal(new object[] { false, false, true }, names.Select(n => Compression("Parameters", n)));
			form.Press("restoreDefCompExcl");
			form.Press("apply");
			Assert.Equal(new object[] { true, true, false }, names.Select(n => Compression("Parameters", n)));
			form.Close();
		}

		[Fact]
		public void SchemePrioritiesAreSavedAndRestored()
		{
			AdvancedSettings form = Open(AdvancedSettings.Tab.CompSchemes);
			form.Get<TrackBar>("gzipPriority").Value = 5;
			form.Get<TrackBar>("deflatePriority").Value = 7;
			form.Press("apply");
			Assert.Equal(new object[] { 5, 7 }, new[] { Compression("gzip", "HcPriority"), Compression("deflate", "HcPriority") });
			form.Press("restoreDefCompSchemes");
			form.Press("apply");
			// The defaults are 2 for gzip and 1 for deflate.
			Assert.Equal(new object[] { 2, 1 }, new[] { Compression("gzip", "HcPriority"), Compression("deflate", "HcPriority") });
			form.Close();
		}

		[Fact]
		public void MiscellaneousValuesAreSavedAndRestored()
		{
			AdvancedSettings form = Open(AdvancedSettings.Tab.Misc);
			string[] boxes = { "ioBufferSize", "compBufferSize", "minCompFileSize", "maxQueueLen" };
			string[] names = { "HcIoBufferSize", "HcCompressionBufferSize", "HcMinFileSizeForComp", "HcMaxQueueLength" };
			for (int i = 0; i < 4; i++)
				form.Get<TextBox>(boxes[i]).Text = (i + 2).ToString();
			form.Press("apply");
			// These values come back as strings, unlike the cache numbers above.
			Assert.Equal(new object[] { "2", "3", "4", "5" }, names.Select(n => Compression("Parameters", n)));
			form.Press("restoreDefMisc");
			form.Press("apply");
			Assert.Equal(new object[] { "8192", "8192", "1", "1000" }, names.Select(n => Compression("Parameters", n)));
			form.Close();
		}

		/// <summary>
		/// Counts the entries of a multi-valued property that mention ZEIsapi.dll.
		/// </summary>
		int FilterEntries(string key, string name)
		{
			object[] values = (object[])mu.GetPropertyValue(key, name);
			return values.Count(v => ((string)v).Contains("ZEIsapi.dll"));
		}

		[Fact]
		public void ApplyAddsTheFilterOnceOkRemovesItAndRestartsIIS()
		{
			AdvancedSettings form = Open(AdvancedSettings.Tab.Rolloff);
			// Applies twice, at 70 and at 75, to show that a second Apply adds no second entry.
			for (int threshold = 70; threshold <= 75; threshold += 5)
			{
				form.Get<TrackBar>("cpuThreshold").Value = threshold;
				form.Press("apply");
			}
			Assert.Equal(new[] { 1, 1, 1 }, new[] { FilterEntries("W3SVC", "WebSvcExtRestrictionList"), FilterEntries("W3SVC", "ScriptMaps"), FilterEntries("W3SVC/2/Root", "ScriptMaps") });
			// The filter is added to site 2's own script maps, while site 1 keeps inheriting its
			// list.
			Assert.Equal(true, mu.IsPropertyInherited(mu.GetDirectoryEntry("W3SVC/1/Root"), "ScriptMaps"));

			form.Get<CheckBox>("enableRolloff").Checked = false;
			form.Get<TabControl>("tabs").SelectedIndex = 0;
			form.Press("restoreDefBrowserExcl");
			// IISAdmin is started so that the stop after OK can be seen; the Yes answers the
			// message that OK opens.
			new ServiceController("IISAdmin").Start();
			Copies.Answer(Copies.Say(DialogResult.Yes));
			form.Press("ok");
			Assert.False(form.Visible);
			Assert.Equal(ServiceControllerStatus.Stopped, new ServiceController("IISAdmin").Status);
			Assert.Equal(new[] { 0, 0, 0 }, new[] { FilterEntries("W3SVC", "WebSvcExtRestrictionList"), FilterEntries("W3SVC", "ScriptMaps"), FilterEntries("W3SVC/2/Root", "ScriptMaps") });
			// OK also saved the restored browser exclusions, with no [NOEXT] value left.
			Assert.Equal(new object[] { "0", "Mozilla/4*!*MSIE*", null }, new[] { Copies.Reg("BrowserExclEnabled"), Copies.Reg("bmp", "\\BrowserExclusions"), Copies.Reg("[NOEXT]", "\\BrowserExclusions") });

			// Open reseeds the stores, so 80.0 is the seed value, and Cancel leaves it untouched.
			form = Open(AdvancedSettings.Tab.Rolloff);
			form.Get<TrackBar>("cpuThreshold").Value = 90;
			form.Press("cancel");
			Assert.Equal("80.0", Copies.Reg("CpuRolloffThreshold"));
		}
	}
}
