/*
 * Checks MetaUtl against a fresh copy of the seed metabase, made in the constructor. xUnit builds
 * a new instance for each test, so no test sees another's writes. The tests cover filter
 * registration and removal, the reading of sites and their bindings, and property inheritance down
 * the key tree.
 */
using System.DirectoryServices;
using System.Linq;
using Melvevio.MetabaseUtl;
using Xunit;

namespace Tests
{
	public class MetaUtlTests
	{
		MetaUtl mu = new MetaUtl();

		public MetaUtlTests()
		{
			Copies.Make();
		}

		object[] Restrictions()
		{
			return (object[])mu.GetPropertyValue("W3SVC", "WebSvcExtRestrictionList");
		}

		[Fact]
		public void AddFilterRegistersItAndListsTheNameOnce()
		{
			mu.AddFilter("ZE", "c:\\ze.dll", "Zip");
			// The second call adds nothing: the load order still names ZE once.
			mu.AddFilter("ZE", "c:\\ze.dll", "Zip");
			Assert.Equal("c:\\ze.dll", mu.GetPropertyValue("W3SVC/Filters/ZE", "FilterPath"));
			Assert.Equal("Zip", mu.GetPropertyValue("W3SVC/Filters/ZE", "FilterDescription"));
			Assert.Contains("1,c:\\ze.dll,1,Zip,Zip", Restrictions());
			Assert.Equal("sspifilt,Compression,ZE", mu.GetPropertyValue("W3SVC/Filters", "FilterLoadOrder"));
		}

		[Fact]
		public void RemoveFilterKeepsTheOthers()
		{
			object[] before = Restrictions();
			mu.AddFilter("ZE", "c:\\ze.dll", "Zip");
			mu.RemoveFilter("ZE", "c:\\ze.dll");
			Assert.False(mu.DirectoryExists("W3SVC/Filters/ZE"));
			Assert.True(mu.DirectoryExists("W3SVC/Filters/sspifilt"));
			// Removing the filter restores the restriction list and the load order exactly as they
			// were before the add.
			Assert.Equal(before, Restrictions());
			Assert.Equal("sspifilt,Compression", mu.GetPropertyValue("W3SVC/Filters", "FilterLoadOrder"));
		}

		[Fact]
		public void GetWebFolderInfoListsSitesWithTheirWellFormedBindings()
		{
			// The third binding has no colons and is dropped; the site's own IP, port and host
			// come from its first binding.
			mu.SetPropertyValue("W3SVC/2", "ServerBindings", new object[] { "127.0.0.1:8080:intranet", ":8081:", "8082" });
			Assert.True(mu.GetWebFolderInfo());
			WebEntry[] sites = mu.webInfo.Cast<WebEntry>().ToArray();
			Assert.Equal(new[] { "1", "2" }, sites.Select(s => s.name));
			Assert.Equal(new[] { "Default Web Site", "Intranet" }, sites.Select(s => s.comment));
			Assert.Equal("c:\\inetpub\\intranet", sites[1].path);
			// Site 1 binds port 80 with no address and no host header.
			Assert.Equal(new[] { "", "80", "" }, new[] { sites[0].IP, sites[0].Port, sites[0].HostHeader });
			Assert.Equal(new[] { "127.0.0.1", "8080", "intranet" }, new[] { sites[1].IP, sites[1].Port, sites[1].HostHeader });
			Assert.Equal(new[] { "8080", "8081" }, sites[1].serverBindings.Select(b => b.Port));
		}

		[Fact]
		public void PropertiesSetOnAKeyHideTheInheritedOnesUntilDeleted()
		{
			DirectoryEntry images = mu.GetDirectoryEntry("W3SVC/1/Root/images");
			DirectoryEntry docs = mu.GetDirectoryEntry("W3SVC/1/Root/docs");
			Assert.Equal(false, mu.GetPropertyValue(images, "DoStaticCompression"));
			Assert.Equal(false, mu.IsPropertyInherited(images, "DoStaticCompression"));
			Assert.Equal(true, mu.GetPropertyValue(docs, "DoStaticCompression"));
			Assert.Equal(true, mu.IsPropertyInherited(docs, "DoStaticCompression"));
			// Null when the property is set neither on the key nor above it.
			Assert.Null(mu.IsPropertyInherited(docs, "DoDynamicCompression"));

			mu.DeleteProperty(images, "DoStaticCompression");
			// The entry is read again after the delete, before the inherited value is checked.
			images = mu.GetDirectoryEntry("W3SVC/1/Root/images");
			Assert.Equal(true, mu.GetPropertyValue(images, "DoStaticCompression"));
			Assert.Equal(true, mu.IsPropertyInherited(images, "DoStaticCompression"));
			// The path is given in another case and still reaches the same key.
			mu.SetPropertyValue("W3SVC/1/root/images", "DoStaticCompression", false);
			Assert.Equal(false, mu.GetPropertyValue("W3SVC/1/Root/images", "DoStaticCompression"));
			Assert.False(mu.DirectoryExists("W3SVC/3"));
		}
	}
}
