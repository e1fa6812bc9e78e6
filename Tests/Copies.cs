using System;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
	/// <summary>
	/// Each test works on its own writable copy of the seed metabase.
	/// </summary>
	static class Copies
	{
		public static readonly string Top = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..");

		public static void Metabase()
		{
			string file = Path.GetTempFileName();
			File.Copy(Path.Combine(Top, "stubs/metabase.xml"), file, true);
			Environment.SetEnvironmentVariable("IIS_METABASE", file);
		}
	}
}
