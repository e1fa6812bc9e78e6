using System;
using System.IO;
using Melvevio.Licensing;
using Melvevio.MetabaseUtl;

namespace Melvevio.Util
{
	/// <summary>
	/// The one instance the ZipEnable programs share: the metabase with its list of web sites, read
	/// once when the instance is made, the program's registry keys, the licence check and the folder
	/// the running program was started from.
	/// </summary>
	public class Global
	{
		private static Global instance;

		public MetaUtl metaUtl = new MetaUtl();
		public string rootSubKey = "SOFTWARE\\Melvevio\\ZipEnable";
		public string exclSubKey = "SOFTWARE\\Melvevio\\ZipEnable\\BrowserExclusions";
		public Activation act = new Activation();
		public string progFiles = AppDomain.CurrentDomain.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;

		private Global()
		{
			metaUtl.GetWebFolderInfo();
		}

		public static Global Instance
		{
			get { return GetInstance(); }
		}

		public static Global GetInstance()
		{
			if (instance == null)
				instance = new Global();
			return instance;
		}
	}
}
