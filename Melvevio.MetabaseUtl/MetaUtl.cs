using System;
using System.DirectoryServices;
using System.Collections;
using System.Collections.Generic;

namespace Melvevio.MetabaseUtl
{

	/// <summary>
	/// Describes one site; IP, Port and HostHeader come from the first binding only, or "" when the
	/// site has no parsed bindings.
	/// </summary>
	public class WebEntry
	{
		public List<ServerBinding> serverBindings = new List<ServerBinding>();

		public string name;
		public string comment;
		public string path;

		public string IP
		{
			get
			{
				return serverBindings.Count != 0 ? serverBindings[0].IP : "";
			}
		}

		public string Port
		{
			get
			{
				return serverBindings.Count != 0 ? serverBindings[0].Port : "";
			}
		}

		public string HostHeader
		{
			get
			{
				return serverBindings.Count != 0 ? serverBindings[0].HostHeader : "";
			}
		}
	}


	public class MetaUtl
	{
		const string RootPath = "IIS://localhost/";
		const string WebServerSitesDir ="IIS://localhost/W3SVC";
		const string FiltersDir ="IIS://localhost/W3SVC/Filters";
		const string WebSiteClass ="IIsWebServer";
		const string WebServerComment = "ServerComment";
		const string FilterLO ="FilterLoadOrder";
  		const string IISFILTERS="IIsFilters";
 		const string IISFILTER="IIsFilter";
		const string FilterState = "FilterState";
		const string FilterDesc = "FilterDescription";
		const string FilterPath ="FilterPath";
		
			
		/// <summary>
		/// Returns true in every case where it completes; no exception is caught, so a failure
		/// propagates to the caller partway through the steps.
		/// </summary>
		public bool AddFilter(string sFname, string sFpath, string sDescrip)
		{
			DirectoryEntry fDir;
			fDir= new DirectoryEntry(FiltersDir);
			DirectoryEntries filterEntries=fDir.Children;
			DirectoryEntry newFilter=filterEntries.Add(sFname,IISFILTER);
			
			// Indexing [0] sets the first value of the metabase property.
			newFilter.Properties[FilterPath][0] = sFpath;
			newFilter.Properties[FilterDesc][0] = sDescrip;
			newFilter.CommitChanges();
			fDir.CommitChanges();
			
			DirectoryEntry wDir;
			wDir=new DirectoryEntry(WebServerSitesDir);
			DirectoryEntries webEntries = wDir.Children;
			bool append = true;
	        //Add Filter extensions	
			
			PropertyCollection props = wDir.Properties;
			foreach (String property in props.PropertyNames)
			{
				if(property=="WebSvcExtRestrictionList")
				{
					// Joins "1", the path, "1" and the description twice with commas; for example,
					// path C:\f.dll and description X give "1,C:\f.dll,1,X,X".
					string sFradd = "1,"+sFpath+",1,"+sDescrip+","+sDescrip;
                    wDir.Properties[property].Add(sFradd);
					wDir.CommitChanges();
					break;
				}
			}

           //add filter to properties
			foreach( DirectoryEntry dirEntry in webEntries )
			{
				if(dirEntry.SchemaClassName == IISFILTERS)
				{
					// Uses an exact, case-sensitive match against each name in the comma-separated
					// load order.
					foreach (string j in ((string)dirEntry.Properties[FilterLO].Value).Split(','))
					{
						if(j==sFname)
						{
							append=false;
							break;
						}
					}
					// append is declared once outside the loop, so after a match is found no later
					// IIsFilters child is changed.
					if(append)
					{
						PropertyValueCollection pvc = dirEntry.Properties[FilterLO];
						// For example, the load order "a,b" with sFname "c" becomes "a,b,c".
						pvc.Value = pvc.Value + "," + sFname;
						dirEntry.CommitChanges();
							
						wDir.CommitChanges();
						break;
					}
					
				}//end of if clause
			}//end of foreach
			
			return true;
			
		}
		/// <summary>
		/// Deletes the filter entry, then the first restriction-list line whose second field equals
		/// sFilterPath, then sFname from the load order; it returns true if no exception is thrown.
		/// </summary>
		public bool RemoveFilter(string sFname, string sFilterPath)
		{
			DirectoryEntry fDir;
			fDir = new DirectoryEntry(FiltersDir);
			DirectoryEntries filterEntries = fDir.Children;
			foreach( DirectoryEntry dirEntry in filterEntries )
			{
				if(dirEntry.Name == sFname)
				{
					dirEntry.DeleteTree();
					fDir.CommitChanges();
					break;
				}
			}
 
			DirectoryEntry wDir;
			wDir =new DirectoryEntry(WebServerSitesDir);
			DirectoryEntries webEntries = wDir.Children;
			//remove Filter extensions
			PropertyCollection props = wDir.Properties;
			foreach (String property in props.PropertyNames)
			{
				if(property=="WebSvcExtRestrictionList")
				{
					// iCount is the position of v, so that RemoveAt drops the matching value; the
					// loop breaks right after the removal instead of enumerating the changed
					// collection further.
					int iCount = 0;
					foreach(string v in wDir.Properties[property])
					{
						
						string[] Fprops = v.Split(',');
						if(Fprops[1] != null && String.Compare(Fprops[1] ,sFilterPath) == 0)
						{
							wDir.Properties[property].RemoveAt(iCount);
							wDir.CommitChanges();
							break;
						}
						iCount++;
					}
					break;
				}
			}
			// Opens a new DirectoryEntry for the load-order step instead of reusing the one
			// committed above.
			wDir = new DirectoryEntry(WebServerSitesDir);
			webEntries = wDir.Children;
			bool found = false;
			foreach( DirectoryEntry dirEntry in webEntries )
			{
				if(dirEntry.SchemaClassName == IISFILTERS)
				{
					string strValue=null;
					// Rebuilds the list without sFname; for example, removing "b" from "a,b,c"
					// writes "a,c", and removing the only name leaves strValue null, which is then
					// stored.
					string t = (string)dirEntry.Properties[FilterLO].Value;
					string[] filters = t.Split(',');
					foreach(string j in filters)
					{
						if(j==sFname)
							found=true;
						else
							strValue = strValue == null ? j : strValue + "," + j;
					}
					if(found)
					{
						dirEntry.Properties[FilterLO].Value = strValue;
						dirEntry.CommitChanges();
						wDir.CommitChanges();
						break;
					}
				}
			}
			return true;
		}
		
		/// <summary>
		/// Each call to GetWebFolderInfo appends to this list, and entries from earlier calls stay
		/// in it.
		/// </summary>
		public ArrayList webInfo = new ArrayList();

		/// <summary>
		/// Returns false on any exception, and any sites already added before the failure remain in
		/// webInfo.
		/// </summary>
		public bool GetWebFolderInfo()
		{
			try
			{
				DirectoryEntry directoryObject = new DirectoryEntry();
				directoryObject.Path = WebServerSitesDir;
				DirectoryEntries entries = directoryObject.Children;
				
				foreach( DirectoryEntry dirEntry in entries)
				{
					if((dirEntry.SchemaClassName == WebSiteClass) && (dirEntry.Properties.Contains(WebServerComment)))
					{
						WebEntry webinfo = new WebEntry();

						webinfo.name = dirEntry.Name;
						webinfo.comment = dirEntry.InvokeGet(WebServerComment).ToString();

						// get server bindings
						if (DirectoryExists("W3SVC/" + webinfo.name))
						{
							object bindings = GetPropertyValue("W3SVC/" + webinfo.name, "ServerBindings");
							// A site with a single binding can come back as a scalar rather than
							// an array, so it is wrapped to let one loop handle both cases.
							if( ! (bindings is Array) )
							{
								bindings = new object[] { bindings };
							}
								
							foreach(object bind in (bindings as Array))
							{
								string binding = (string) bind;
								if( binding != "" )
								{
									// ":80:host" splits into "", "80" and "host"; strings that do
									// not split into exactly three parts are skipped.
									string[] sbind = binding.Split(':');

									if (sbind.Length == 3)
									{
										webinfo.serverBindings.Add(new ServerBinding(sbind[0], sbind[1], sbind[2]));
									}
								}
							}
						}

						// get root path
						if (DirectoryExists("W3SVC/" + webinfo.name +"/Root"))
						{
							webinfo.path = (string)GetPropertyValue("W3SVC/" + webinfo.name +"/Root", "Path");
						}

						webInfo.Add(webinfo);
					}

				}
			}
			catch(Exception)
			{
				return false;
			}
			return true;
		}


		public object GetPropertyValue(string dirRoot, string propertyName)
		{

			// The value is read inside the using block, before the entry is disposed.
			using (DirectoryEntry entry = new DirectoryEntry(RootPath+dirRoot))
				return GetPropertyValue(entry, propertyName);
		}

		/// <summary>
		/// Returns null when the entry lacks the property, so callers cannot tell an absent
		/// property from a null value.
		/// </summary>
		public object GetPropertyValue(DirectoryEntry entry, string propertyName)
		{   
			if (entry.Properties.Contains(propertyName))
			{   
				return entry.Properties[propertyName].Value; 
			} 
			return null;
		}

		// Set property value.
		public void SetPropertyValue(string dirRoot,string propertyName,object val)
		{ 
			DirectoryEntry entry = new DirectoryEntry(RootPath + dirRoot);
			SetPropertyValue(entry, propertyName, val);
		}

		/// <summary>
		/// Replaces the whole property value and commits it at once.
		/// </summary>
		public void SetPropertyValue(DirectoryEntry entry,string propertyName,object val)
		{
			entry.Properties[propertyName].Value = val;
			entry.CommitChanges();
		}
		
		/// <summary>
		/// Does nothing when the property is absent; otherwise it clears all of its values and
		/// commits.
		/// </summary>
		public void DeleteProperty(DirectoryEntry entry, string propertyName)
		{
			if (entry.Properties.Contains(propertyName))
			{   
				entry.Properties[propertyName].Clear() ; 
				entry.CommitChanges();
			} 

		}

		
		// Query if a property is inherited.
		public object IsPropertyInherited(DirectoryEntry entry, string propertyName)
		{
			// Returns the inherit flag boxed as an object, or null when the property is absent or
			// the attribute call throws.
			if (entry.Properties.Contains(propertyName))
			{
				try
				{
					// Get IISPropAttributes system comobject.
					object oIADs;
					IISOle.IISPropertyAttribute oIADsPropAttrib;
					
					// Get a new instance of a IISPropertyAttribute object.
					oIADs = entry.Invoke("GetPropertyAttribObj", new string[]{propertyName});

					// Make the object strongly typed.
					oIADsPropAttrib = (IISOle.IISPropertyAttribute) oIADs;

					// Get isInherited flag. If true then it is inherited.
					return oIADsPropAttrib.Isinherit;
				}
				catch(Exception)
				{
					return null;
				}
			}
			
			return null;

		}

		public bool DirectoryExists(string dirRoot)
		{
			return DirectoryEntry.Exists(RootPath+dirRoot);
		}

		public DirectoryEntry GetDirectoryEntry(string dirRoot)
		{
			return new DirectoryEntry(RootPath+dirRoot);
		}

	}

}
