/*
 * Tests the ZipEnable Settings and Website classes on fresh seed copies made for each test:
 * loading from the metabase and the registry, saving back to them, and how site changes reach the
 * metabase.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Melvevio.MetabaseUtl;
using Xunit;
using ZipEnable;

namespace Tests
{
	public class SettingsTests
	{
		MetaUtl mu = new MetaUtl();
		const string compKey = "W3SVC/Filters/Compression/";

		public SettingsTests()
		{
			Copies.Make();
		}

		[Fact]
		public void LoadAndSaveTheGlobalsSwitchesAndExtensions()
		{
			// Set before Load, so Load has to read it back from the metabase.
			mu.SetPropertyValue(compKey + "gzip", "HcDoDynamicCompression", true);
			Settings s = new Settings();
			s.Load();
			Assert.False(s.persOverride);
			Assert.Equal(new[] { true, false, true, false, true, false }, s.compress.Cast<bool>());
			Assert.Equal(new[] { 10, 0, 10, 0 }, s.compLevel.Cast<int>());
			Assert.Equal(new object[] { "htm", "html", "txt" }, s.extensions[1, 0].ToArray());
			Assert.Empty(s.GetExclusionDataCopy()["*Opera 6*"] as ArrayList);

			s.persOverride = true;
			// Clearing compress[2, 0] shows as false on the third compression key below.
			s.compress[2, 0] = false;
			s.AddExtension(Settings.CompType.Dynamic, "php");
			s.Save();
			// With the override on, IsSmart is written as 0.
			Assert.Equal("0", Copies.Reg("IsSmart"));
			Assert.Equal(new object[] { true, true, false }, s.compKeys.Select(k => mu.GetPropertyValue(compKey + k, "HcDoOnDemandCompression")));
			// The added extension is appended after the seeded asp and dll.
			Assert.Equal(new object[] { "asp", "dll", "php" }, mu.GetPropertyValue(compKey + "deflate", "HcScriptFileExtensions"));
		}

		[Fact]
		public void SitesAreSavedOnlyBehindTheLicenceAndAGoneSiteIsReported()
		{
			Settings s = new Settings();
			s.Load();
			Website site = (Website)s.sites[0];
			site.ToggleCompState(Settings.CompType.Dynamic);
			s.Save();
			// Save writes no site property here; SaveSites below does.
			Assert.Null(mu.GetPropertyValue("W3SVC/1/Root", "DoDynamicCompression"));

			List<Website> removed = null;
			s.removeSites += sites => removed = sites;
			// Deleting site 2 from the metabase makes SaveSites show a message, answered with OK,
			// and hand the missing site to removeSites.
			mu.GetDirectoryEntry("W3SVC/2").DeleteTree();
			Copies.Answer(Copies.Say(DialogResult.OK));
			s.SaveSites();
			Assert.Equal(true, mu.GetPropertyValue("W3SVC/1/Root", "DoDynamicCompression"));
			Assert.Equal(new[] { s.sites[1] }, removed);
		}

		[Fact]
		public void AWebsiteLoadsTogglesAddsAndSavesItsTree()
		{
			mu.GetDirectoryEntry("W3SVC/1/Root").Children.Add("extra", "IIsObject");
			Website site = new Website("1", "Default Web Site", "c:\\inetpub\\wwwroot");
			// Three children after the extra key is added.
			Assert.Equal(3, site.rootNode.nodes.Count);
			Website.DirNode images = (Website.DirNode)site.GetChildNode(site.rootNode, "images");
			Assert.Equal(new[] { Website.Node.CompState.Enabled, Website.Node.CompState.Inherit }, site.rootNode.compState);
			Assert.Equal(Website.Node.CompState.Disabled, images.compState[0]);
			// docs is a virtual directory, not a child node, and is found under any case of its
			// name.
			Assert.Null(site.GetChildNode(site.rootNode, "docs"));
			Assert.True(site.VirtualDirectoryExists("DOCS"));
			Assert.Equal("c:\\docs", ((Website.VirDirNode)site.GetVirtualDirectories(null)[0]).path);

			site.ToggleCompState(Settings.CompType.Static);
			Assert.False(site.CompEnabled(Settings.CompType.Static));
			images.compState[0] = Website.Node.CompState.Inherit;
			LidorSystems.IntegralUI.Lists.TreeListViewNode a = new LidorSystems.IntegralUI.Lists.TreeListViewNode { Text = "a" };
			a.Nodes.Add(new LidorSystems.IntegralUI.Lists.TreeListViewNode { Text = "b" });
			// AddNode creates the missing a and b nodes on the way to f.htm and tags the tree node
			// a with the new a node.
			site.AddNode("a\\b\\f.htm", 0, site.rootNode.nodes, new Website.Node("f.htm"), a);
			Assert.Same(site.GetChildNode(site.rootNode, "a"), a.Tag);
			Assert.True(site.Save());

			Assert.Equal(false, mu.GetPropertyValue("W3SVC/1/Root", "DoStaticCompression"));
			// Resetting images to Inherit removes its own value on Save.
			Assert.Equal(true, mu.IsPropertyInherited(mu.GetDirectoryEntry("W3SVC/1/Root/images"), "DoStaticCompression"));
			Assert.Equal("IIsWebFile", mu.GetDirectoryEntry("W3SVC/1/Root/a/b/f.htm").SchemaClassName);
		}
	}
}
