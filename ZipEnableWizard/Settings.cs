/*
 * Holds the wizard's compression choices: extension lists per compression type, compress flags,
 * compression levels and per-site lists. Load fills the extension lists from the registry under
 * g.rootSubKey, SaveRegExtensions writes one type's lists back there, and Save pushes flags,
 * levels, Supported extensions and site flags to the metabase through mu.
 */
using System;
using System.Collections;
using Microsoft.Win32;
using System.Windows.Forms;
using Melvevio.MetabaseUtl;
using Melvevio.Util;
   
namespace ZipEnableWizard
{
	public enum Direction {Back, Next, Cancel, Finish};
	public class Settings
	{
		public enum ListType {Included, Supported, NumListTypes}
		/// <summary>
		/// OnDemand and NumCompTypes both equal 2, so loops bounded by NumCompTypes cover only
		/// Static and Dynamic, while OnDemand picks the third entry of compIDs.
		/// </summary>
		public enum CompType {Static, Dynamic, OnDemand=2, NumCompTypes=2}
		public enum CompScheme {Deflate, Gzip, Global, NumCompSchemes}
		
		string[] fileExtKeys =
			{"StaticFileExt", "DynamicFileExt"};
		public string compKey = @"W3SVC/Filters/Compression";
		public string[] compKeys =
			{"deflate", "gzip", "Parameters"};
		public string[] compIDs =
			{"HcDoStaticCompression", "HcDoDynamicCompression", "HcDoOnDemandCompression"};
		string[] siteCompIDs =
			{"DoStaticCompression", "DoDynamicCompression"};
		string[] levelIDs =
			{"HcOnDemandCompLevel", "HcDynamicCompressionLevel" };
		string[] extIDs =
			{"HcFileExtensions", "HcScriptFileExtensions"};
			                                                                                    
		/// <summary>
		/// Indexed as [CompType, ListType], e.g. extensions[Dynamic, Supported].
		/// </summary>
		public ArrayList[,] extensions = 
			{{new ArrayList(), new ArrayList()}, {new ArrayList(), new ArrayList()}};
		            
		/// <summary>
		/// websites[i] holds the comments of sites that get siteCompIDs[i] turned on; Save matches
		/// sites by WebEntry.comment.
		/// </summary>
		public ArrayList[] websites = {new ArrayList(), new ArrayList()};
		
		public bool[] compress = {true, true};
		public int[] compLevel = {6, 6};	
		
		public Direction dir = Direction.Next;

		Global g = Global.GetInstance();
		MetaUtl	mu	= Global.GetInstance().metaUtl;
        
		public Settings()
		{

		}
			
		public void Load()
		{
			try
			{
				LoadRegExtensions();
			}
			catch (Exception x)
			{
				MessageBox.Show("Error loading settings from Registry\n\n" + x.Message + "\n\n" + x.StackTrace, "Load Settings", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}			


		
		public void Save()
		{	
			// compress
			for (int i = 0; i < (int)CompScheme.NumCompSchemes; i++)
			{
				for (int j = 0; j < (int)CompType.NumCompTypes; j++)
				{
					// The on-demand flag has no setting of its own and follows the static flag.
					if (j == (int)CompType.Static)
						mu.SetPropertyValue(compKey + @"/" + compKeys[i], compIDs[(int)CompType.OnDemand], compress[j]);
					
					mu.SetPropertyValue(compKey + @"/" + compKeys[i], compIDs[j], compress[j]);
				}
			}
			
			// compression level
			for (int i = 0; i < (int)CompScheme.Global; i++)
				for (int j = 0; j < levelIDs.Length; j++)
				{
					// Levels go only to deflate and gzip, not Parameters; compLevel[0] feeds the
					// on-demand level and compLevel[1] the dynamic level.
					mu.SetPropertyValue(compKey + @"/" + compKeys[i], levelIDs[j], compLevel[j]);
				}
			
			// file extensions
			for (int i = 0; i < (int)CompScheme.Global; i++)
				for (int j = 0; j < extIDs.Length; j++)
				{
					// Only the Supported list of each type is written to the server.
					mu.SetPropertyValue(compKey + @"/" + compKeys[i], extIDs[j], extensions[j,(int)ListType.Supported].ToArray());
				}
			
			foreach (WebEntry w in mu.webInfo)
			{
				for (int i = 0; i < siteCompIDs.Length; i++)
				{
					mu.SetPropertyValue(@"W3SVC/" + w.name + @"/root", siteCompIDs[i],  websites[i].IndexOf(w.comment) != -1);
				}
			}

		}
		
		private void LoadRegExtensions()
		{
			using (RegistryKey rk = Registry.LocalMachine.OpenSubKey(g.rootSubKey))
			{
				for (int i = 0; i < fileExtKeys.Length; i++)
				{
					// Each value holds the Included list, a '|', then the Supported list, each
					// comma-separated; "htm,html|txt" gives Included {htm, html} and Supported
					// {txt}.
					string[] comp = rk.GetValue(fileExtKeys[i]).ToString().Split('|');
						

					 
					for (int j = 0; j < (int)ListType.NumListTypes; j++)
					{
										                         
						string[] exts = comp[j].Split(',');		
						foreach (string e in exts)
						{
							// Skips empty pieces, so an empty side such as "|txt" adds nothing to
							// Included.
							if (e != "") extensions[i, j].Add(e);
						}
					
					}
				}
			}
		
		}
		
		public void SaveRegExtensions(CompType type)
		{
			
			try
			{
				string exts = "";
				
				
				for (int i = 0; i < (int)ListType.NumListTypes; i ++)
				{
					// The '|' is added even when both lists are empty, giving "|".
					if (i == (int)ListType.Supported) exts += "|";
					foreach(string e in extensions[(int)type,i])
					{
						// A comma goes in only after an earlier item of the same list, so Included
						// {htm, html} and Supported {txt} rebuild "htm,html|txt".
						if (exts.Length != 0 && exts[exts.Length-1] != '|')
							exts += ",";
						exts += e;				
					}
				}

				using (RegistryKey rk = Registry.LocalMachine.OpenSubKey(g.rootSubKey, RegistryKeyPermissionCheck.ReadWriteSubTree))
					rk.SetValue(fileExtKeys[(int)type], exts);

			}
			catch (Exception x)
			{
				MessageBox.Show("Error saving extensions to Registry\n\n" + x.Message + "\n\n" + x.StackTrace, "Save Extension Settings", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
            
		}
        
	}
}
