/*
 * Holds the compression tool's settings in memory and moves them between the registry and the IIS
 * metabase. Load first fills hard-coded defaults. It then overwrites them with the global flags,
 * the per-scheme compression flags and levels, browser exclusions, file extensions and the site
 * list, in that order. Save writes them back in the same way and writes the sites only when the
 * activation check passes. The compress, compLevel and extensions arrays are indexed by CompScheme
 * and CompType values, and compKeys, compIDs, levelIDs and extIDs give the metabase names at those
 * same indexes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LidorSystems.IntegralUI.Lists;
using Microsoft.Win32;
using Melvevio.MetabaseUtl;
using Melvevio.Util;

namespace ZipEnable
{
	public class Settings
	{
		public delegate void RemoveSitesHandler(List<Website> badSites);

		/// <summary>
		/// Global is the third row of compress and maps to the Parameters metabase key. The loops
		/// over levels and extensions stop before it because only deflate and gzip have those.
		/// NumCompSchemes is a count, not a scheme.
		/// </summary>
		public enum CompScheme
		{
			Deflate = 0,
			Gzip,
			Global,
			NumCompSchemes = 3,
		}

		/// <summary>
		/// OnDemand shares the value 2 with NumCompTypes and is used only as an index into compIDs,
		/// so loops bounded by NumCompTypes cover Static and Dynamic alone.
		/// </summary>
		public enum CompType
		{
			Static = 0,
			Dynamic,
			NumCompTypes = 2,
			OnDemand = 2,
		}

		/// <summary>
		/// Registry value names under the root key. persOverride is stored inverted, with "0"
		/// meaning true, while the warning flag uses "1" for true.
		/// </summary>
		private string persOverrideKey = "IsSmart";
		private string persOverrideWarnKey = "IsSmartOnWarning";
		public string browserExclKey = "BrowserExclEnabled";
		public string compKey = "W3SVC/Filters/Compression";
		public string[] compKeys = new string[3] { "deflate", "gzip", "Parameters" };
		public string[] compIDs = new string[3] {
			"HcDoStaticCompression",
			"HcDoDynamicCompression",
			"HcDoOnDemandCompression"
		};
		private string[] levelIDs = new string[2] { "HcOnDemandCompLevel", "HcDynamicCompressionLevel" };
		private string[] extIDs = new string[2] { "HcFileExtensions", "HcScriptFileExtensions" };
		public bool persOverride;
		public bool persOverrideWarn;
		public bool enableBrowserExcl;
		/// <summary>
		/// Maps a browser pattern to the ArrayList of extensions excluded for it. An empty list
		/// means the browser is listed with no extensions.
		/// </summary>
		private Hashtable browserExcl = new Hashtable();
		/// <summary>
		/// Flags per [scheme, type]. Unlike compLevel and extensions, this array has a row for
		/// Global.
		/// </summary>
		public bool[,] compress = new bool[(int)CompScheme.NumCompSchemes, (int)CompType.NumCompTypes];
		/// <summary>
		/// Rows are deflate and gzip. Column 0 pairs with HcOnDemandCompLevel and column 1 with
		/// HcDynamicCompressionLevel, and both stay 5 until the metabase supplies a value.
		/// </summary>
		public int[,] compLevel = new int[(int)CompScheme.Global, 2] { { 5, 5 }, { 5, 5 } };
		/// <summary>
		/// Extension lists per [deflate or gzip, Static or Dynamic]. Column order matches extIDs,
		/// so Static uses HcFileExtensions and Dynamic uses HcScriptFileExtensions.
		/// </summary>
		public ArrayList[,] extensions = new ArrayList[(int)CompScheme.Global, (int)CompType.NumCompTypes] {
			{ new ArrayList(), new ArrayList() },
			{ new ArrayList(), new ArrayList() }
		};
		public ArrayList sites = new ArrayList();
		private Global g = Global.Instance;
		private MetaUtl mu = Global.Instance.metaUtl;
		/// <summary>
		/// Raised by SaveSites with the sites whose save returned false.
		/// </summary>
		public event RemoveSitesHandler removeSites;

		public void Load()
		{
			// Defaults go in first, so any value the registry or metabase lacks keeps its default;
			// the loaders only overwrite what they find.
			LoadDefaults(null);
			// If one loader throws, the loaders after it don't run and the message box reports the
			// exception.
			try {
				LoadGlobal();
				LoadCompression();
				LoadExclusions();
				LoadExtensions();
				LoadSites();
			} catch (Exception e) {
				System.Windows.Forms.MessageBox.Show("Error loading settings from Registry/IIS Metabase\n\n" +
				                                     e.Message + "\n\n" +
				                                     e.StackTrace,
				                                     "Load Settings",
				                                     System.Windows.Forms.MessageBoxButtons.OK,
				                                     System.Windows.Forms.MessageBoxIcon.Hand);
			}
		}

		public void Save()
		{
			try {
				SaveGlobal();
				// Passing false writes the flags of all three schemes but not the compression
				// levels.
				SaveCompression(false);
				SaveExtensions();
				// Site trees are written only when the activation check passes.
				if (g.act.IsActivated())
					SaveSites();
			} catch (Exception e) {
				System.Windows.Forms.MessageBox.Show("Error saving settings to Registry/IIS Metabase\n\n" +
				                                     e.Message + "\n\n" +
				                                     e.StackTrace,
				                                     "Save Settings",
				                                     System.Windows.Forms.MessageBoxButtons.OK,
				                                     System.Windows.Forms.MessageBoxIcon.Hand);
			}
		}

		public void LoadGlobal()
		{
			using (RegistryKey rootKey = Registry.LocalMachine.OpenSubKey(g.rootSubKey)) {
				// Round-trips with SaveGlobal: a stored "0" reads as true.
				persOverride = rootKey.GetValue(persOverrideKey).ToString() == "0";
				persOverrideWarn = rootKey.GetValue(persOverrideWarnKey).ToString() == "1";
			}
		}

		public void SaveGlobal()
		{
			using (RegistryKey rootKey = Registry.LocalMachine.OpenSubKey(g.rootSubKey, RegistryKeyPermissionCheck.ReadWriteSubTree)) {
				rootKey.SetValue(persOverrideKey, persOverride ? "0" : "1");
				rootKey.SetValue(persOverrideWarnKey, persOverrideWarn ? "1" : "0");
			}
		}

		public void LoadCompression()
		{
			if (mu.DirectoryExists(compKey)) {

				object val;

				// Reads each scheme/type flag that exists. A missing key or a null property leaves
				// the current value.
				for (int i = 0; i < (int)CompScheme.NumCompSchemes; i++)
					for (int j = 0; j < (int)CompType.NumCompTypes; j++)
						if (mu.DirectoryExists(compKey + "/" + compKeys[i]))
							if ((val = mu.GetPropertyValue(compKey + "/" + compKeys[i], compIDs[j])) != null)
								compress[i, j] = (bool)val;

				// Levels are read for deflate and gzip only, and compLevel column j follows
				// levelIDs order.
				for (int i = 0; i < (int)CompScheme.Global; i++)
					for (int j = 0; j < levelIDs.Length; j++)
						if (mu.DirectoryExists(compKey + "/" + compKeys[i]))
							if ((val = mu.GetPropertyValue(compKey + "/" + compKeys[i], levelIDs[j])) != null)
								compLevel[i, j] = (int)val;
			}

			// If the Global flag for a type is off but deflate or gzip is on, every scheme of that
			// type is turned off. Example: Global static false with gzip static true leaves all
			// three static flags false.
			for (int type = 0; type < (int)CompType.NumCompTypes; type++)
				if (!SchemeEnabled(CompScheme.Global, (CompType)type) &&
				    GzipOrDeflateEnabled((CompType)type))
					DisableType((CompType)type);
		}

		/// <summary>
		/// With configCompression true, the Global scheme flags are left untouched and the
		/// compression levels are written. With false, the flags of all three schemes are written
		/// and the levels are not.
		/// </summary>
		public void SaveCompression(bool configCompression)
		{
			try {
				for (int scheme = 0; scheme < (int)CompScheme.NumCompSchemes; scheme++) {

					if (configCompression && scheme == (int)CompScheme.Global)
						continue;

					for (int type = 0; type < (int)CompType.NumCompTypes; type++) {
						// The Static flag is also written as the on-demand property, so on-demand
						// compression is saved with the same value as static compression.
						if (type == (int)CompType.Static)
							mu.SetPropertyValue(compKey + "/" + compKeys[scheme], compIDs[(int)CompType.OnDemand], compress[scheme, type]);
						mu.SetPropertyValue(compKey + "/" + compKeys[scheme], compIDs[type], compress[scheme, type]);
					}
				}
				if (configCompression) {
					for (int scheme = 0; scheme < (int)CompScheme.Global; scheme++)
						for (int i = 0; i < levelIDs.Length; i++)
							mu.SetPropertyValue(compKey + "/" + compKeys[scheme], levelIDs[i], compLevel[scheme, i]);
				}
			} catch (Exception e) {
				System.Windows.Forms.MessageBox.Show("Error saving compression settings to IIS Metabase\n\n" +
				                                     e.Message + "\n\n" +
				                                     e.StackTrace,
				                                     "Save Compression Settings",
				                                     System.Windows.Forms.MessageBoxButtons.OK,
				                                     System.Windows.Forms.MessageBoxIcon.Hand);
			}
		}

		/// <summary>
		/// Builds new lists for each key, so edits to the result don't change browserExcl until it
		/// is passed back to SaveExclusions.
		/// </summary>
		public Hashtable GetExclusionDataCopy()
		{
			Hashtable table = new Hashtable();
			ArrayList list;
			foreach (string key in browserExcl.Keys) {
				table[key] = list = new ArrayList();
				foreach (string val in (ArrayList)browserExcl[key])
					list.Add(val);
			}
			return table;
		}

		public void LoadExclusions()
		{
			using (RegistryKey rootKey = Registry.LocalMachine.OpenSubKey(g.rootSubKey),
			                   exclKey = Registry.LocalMachine.OpenSubKey(g.exclSubKey)) {
				enableBrowserExcl = rootKey.GetValue(browserExclKey).ToString() == "1";

				// Each registry value is named by an extension and holds tab-separated browser
				// patterns; the loop inverts this into browser to extensions. Example: a value css
				// holding "A\tB" adds css to the lists of A and B.
				string[] names = exclKey.GetValueNames();
				browserExcl.Clear();
				foreach (string name in names) {
					// The unnamed default value names no extension.
					if (name == "")
						continue;
					string val = exclKey.GetValue(name).ToString();
					string[] browsers = val.Split('\t');
					foreach (string browser in browsers) {
						if (!browserExcl.ContainsKey(browser))
							browserExcl[browser] = new ArrayList();
						// [NOEXT] marks a browser with no extensions: it creates the browser's
						// entry but adds nothing to its list.
						if (name != "[NOEXT]")
							((ArrayList)browserExcl[browser]).Add(name);
					}
				}
			}
		}

		/// <summary>
		/// Replaces browserExcl with a copy of table, then rewrites the exclusion key from scratch
		/// with one value per extension. Returns false when the registry write threw.
		/// </summary>
		public bool SaveExclusions(Hashtable table)
		{
			browserExcl.Clear();
			ArrayList row;
			foreach (string key in table.Keys) {
				browserExcl[key] = row = new ArrayList();
				foreach (string val in (ArrayList)table[key])
					row.Add(val);
			}

			try {
				RegistryKey rootKey = Registry.LocalMachine.OpenSubKey(g.rootSubKey, RegistryKeyPermissionCheck.ReadWriteSubTree);
				RegistryKey exclKey = Registry.LocalMachine.OpenSubKey(g.exclSubKey, RegistryKeyPermissionCheck.ReadWriteSubTree);

				rootKey.SetValue(browserExclKey, enableBrowserExcl ? "1" : "0");

				// Deleting every value first drops extensions that no browser uses any more.
				string[] keyNames = exclKey.GetValueNames();
				foreach (string name in keyNames)
					exclKey.DeleteValue(name);

				Hashtable invExcl = new Hashtable();
				foreach (string key in browserExcl.Keys) {
					row = (ArrayList)browserExcl[key];
					// An empty row gets a temporary [NOEXT] entry so the browser is still written,
					// and it is cleared again below so the in-memory list stays empty. Example:
					// {A:[css], B:[]} writes css = "A" and [NOEXT] = "B".
					if (row.Count == 0)
						row.Add("[NOEXT]");

					foreach (string val in row) {
						ArrayList list;
						if (invExcl.Contains(val))
							list = (ArrayList)invExcl[val];
						else
							invExcl[val] = list = new ArrayList();
						list.Add(key);
					}
					if (row.Contains("[NOEXT]")) {
						row.Clear();
					}
				}
				// Joins each extension's browsers with tabs, the format LoadExclusions splits on.
				foreach (string ext in invExcl.Keys) {
					string browsers = "";
					ArrayList list = (ArrayList)invExcl[ext];
					foreach (string browser in list) {
						if (browsers.Length != 0)
							browsers += '\t';
						browsers += browser;
					}
					exclKey.SetValue(ext, browsers);
				}
			} catch (Exception e) {
				System.Windows.Forms.MessageBox.Show("Error saving browser exclusions to Registry\n\n" +
				                                     e.Message + "\n\n" +
				                                     e.StackTrace,
				                                     "Save Browser Exclusion Settings",
				                                     System.Windows.Forms.MessageBoxButtons.OK,
				                                     System.Windows.Forms.MessageBoxIcon.Hand);
				return false;
			}

			return true;
		}

		public void LoadExtensions()
		{
			for (int scheme = 0; scheme < (int)CompScheme.Global; scheme++) {
				for (int type = 0; type < extIDs.Length; type++) {
					object val;
					// A multi-valued property casts to object[]. When the cast throws, the
					// property is read again without the cast and its value is stored as one item.
					try {
						val = (object[])mu.GetPropertyValue(compKey + "/" + compKeys[scheme], extIDs[type]);
					} catch (Exception) {
						val = mu.GetPropertyValue(compKey + "/" + compKeys[scheme], extIDs[type]);
					}
					// A null property leaves the defaults already in the list.
					if (val != null) {
						extensions[scheme, type].Clear();
						if (val is object[]) {
							foreach (object ext in (object[])val) {
								extensions[scheme, type].Add(ext);
							}
						} else {
							extensions[scheme, type].Add(val);
						}
					}
				}
			}
		}

		/// <summary>
		/// Replaces one list with the texts of the list view's items, in view order, and writes it
		/// to the metabase at once.
		/// </summary>
		public void SaveExtensions(ListView listView, CompScheme scheme, CompType type)
		{
			extensions[(int)scheme, (int)type].Clear();
			foreach (ListViewItem item in listView.Items) {
				extensions[(int)scheme, (int)type].Add(item.Text);
			}
			try {
				mu.SetPropertyValue(compKey + "/" + compKeys[(int)scheme], extIDs[(int)type], extensions[(int)scheme, (int)type].ToArray());
			} catch (Exception e) {
				System.Windows.Forms.MessageBox.Show("Error saving compression extensions to IIS Metabase\n\n" +
				                                     e.Message + "\n\n" +
				                                     e.StackTrace,
				                                     "Save Compression Extensions",
				                                     System.Windows.Forms.MessageBoxButtons.OK,
				                                     System.Windows.Forms.MessageBoxIcon.Hand);
			}
		}

		/// <summary>
		/// Writes all four extension lists. It has no catch of its own, so errors reach the catch
		/// in Save.
		/// </summary>
		public void SaveExtensions()
		{
			for (int scheme = 0; scheme < (int)CompScheme.Global; scheme++)
				for (int type = 0; type < (int)CompType.NumCompTypes; type++)
					mu.SetPropertyValue(compKey + "/" + compKeys[scheme], extIDs[type], extensions[scheme, type].ToArray());
		}

		public void SaveSites()
		{
			// Failing sites are collected, and the event is raised once with all of them, only
			// when there is a failure and a subscriber.
			List<Website> badSites = new List<Website>();
			foreach (Website site in sites)
				if (!site.Save())
					badSites.Add(site);

			if (removeSites != null && badSites.Count != 0)
				removeSites(badSites);
		}

		public void LoadSites()
		{
			// Appends one Website per metabase entry without clearing the list; each constructor
			// reads that site's whole node tree.
			foreach (WebEntry entry in mu.webInfo)
				sites.Add(new Website(entry.name, entry.comment, entry.path));
		}

		public void RemoveSite(Website site)
		{
			// The name check confirms that a matching site is in the list. The break ends the
			// enumeration right after Remove, since an ArrayList enumerator throws once the list
			// has changed.
			foreach (Website curSite in sites) {
				if (curSite.name == site.name)
				{
					sites.Remove(site);
					break;
				}
			}
		}

		public void DisableType(CompType type)
		{
			for (int scheme = 0; scheme < (int)CompScheme.NumCompSchemes; scheme++)
				compress[scheme, (int)type] = false;
		}

		public void EnableAllSchemes(CompType type)
		{
			for (int scheme = 0; scheme < (int)CompScheme.NumCompSchemes; scheme++)
				compress[scheme, (int)type] = true;
		}

		public void EnableScheme(CompScheme scheme, CompType type)
		{
			compress[(int)scheme, (int)type] = true;
		}

		public bool GzipOrDeflateEnabled(CompType type)
		{
			return compress[(int)CompScheme.Deflate, (int)type] || compress[(int)CompScheme.Gzip, (int)type];
		}

		public bool SchemeEnabled(CompScheme scheme, CompType type)
		{
			return compress[(int)scheme, (int)type];
		}

		/// <summary>
		/// With null, also appends the default extensions, targets browserExcl and disables
		/// exclusions; with a table, only resets that table to the default browser rules.
		/// LoadExtensions clears a list before refilling it whenever the metabase has a value.
		/// </summary>
		public void LoadDefaults(Hashtable table)
		{
			if (table == null)
			{
				extensions[(int)CompScheme.Deflate, (int)CompType.Static].AddRange(new string[3] { "htm", "html", "txt" });
				extensions[(int)CompScheme.Gzip, (int)CompType.Static].AddRange(new string[3] { "htm", "html", "txt" });
				extensions[(int)CompScheme.Deflate, (int)CompType.Dynamic].AddRange(new string[3] { "asp", "dll", "exe" });
				extensions[(int)CompScheme.Gzip, (int)CompType.Dynamic].AddRange(new string[3] { "asp", "dll", "exe" });

				table = browserExcl;
				enableBrowserExcl = false;
			}
			table.Clear();
			table["*Mac_PowerPC*"] = new ArrayList();
			((ArrayList)table["*Mac_PowerPC*"]).Add("*");
			table["*MSIE 4.*"] = new ArrayList();
			((ArrayList)table["*MSIE 4.*"]).AddRange(new string[2] { "css", "xml" });
			table["*MSIE 5.*"] = new ArrayList();
			((ArrayList)table["*MSIE 5.*"]).AddRange(new string[2] { "css", "xml" });
			table["Mozilla/4*!*MSIE*"] = new ArrayList();
			((ArrayList)table["Mozilla/4*!*MSIE*"]).AddRange(new string[10] { "bmp", "css", "doc", "mdb", "ppt", "ps", "wav", "wks", "xls", "xml" });
			table["Netscape6/*!*MSIE*"] = new ArrayList();
			((ArrayList)table["Netscape6/*!*MSIE*"]).AddRange(new string[6] { "doc", "mdb", "ppt", "ps", "wks", "xls" });
		}

		/// <summary>
		/// Adds ext to both the deflate and the gzip list for the type, without checking for
		/// duplicates.
		/// </summary>
		public void AddExtension(CompType type, string ext)
		{
			for (int scheme = 0; scheme < (int)CompScheme.Global; scheme++)
				extensions[scheme, (int)type].Add(ext);
		}

		public bool ExtensionEnabled(CompType type, string ext)
		{
			// True only when the Global flag for the type is on, deflate or gzip is on, and an
			// enabled scheme's list contains ext. Example: Global and gzip static on, deflate
			// static off and htm only in deflate's list give false for htm.
			if (SchemeEnabled(CompScheme.Global, type) && GzipOrDeflateEnabled(type)) {
				for (int scheme = 0; scheme < (int)CompScheme.Global; scheme++)
					if (SchemeEnabled((CompScheme)scheme, type) &&
					    extensions[scheme, (int)type].Contains(ext))
					    return true;
			}
			return false;
		}
	}
}
