using System;
using Melvevio.MetabaseUtl;

namespace MetabaseExample
{
	/// <summary>
	/// Example use of MetaUtl: "list" prints the web sites, "add NAME PATH DESCRIPTION" and
	/// "remove NAME PATH" register and unregister an ISAPI filter.
	/// </summary>
	static class Program
	{
		static int Main(string[] args)
		{
			MetaUtl mu = new MetaUtl();
			if (args.Length == 1 && args[0] == "list")
			{
				if (!mu.GetWebFolderInfo())
					Console.WriteLine("The site list could not be read in full.");
				foreach (WebEntry w in mu.webInfo)
					Console.WriteLine("{0}\t{1}\t{2}:{3}:{4}\t{5}", w.name, w.comment, w.IP, w.Port, w.HostHeader, w.path);
			}
			else if (args.Length == 4 && args[0] == "add")
				mu.AddFilter(args[1], args[2], args[3]);
			else if (args.Length == 3 && args[0] == "remove")
				mu.RemoveFilter(args[1], args[2]);
			else
			{
				Console.WriteLine("usage: MetabaseExample.exe list | add NAME PATH DESCRIPTION | remove NAME PATH");
				return 1;
			}
			return 0;
		}
	}
}
