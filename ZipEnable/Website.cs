/*
 * Mirrors one IIS site's metabase tree under W3SVC/<name>/root as nested nodes, each holding a
 * static and a dynamic compression state. The constructor reads the whole tree through LoadNode
 * and takes a state as Inherit unless the property is set on that entry itself. Save walks the
 * same tree back, deleting the property for Inherit states and creating child entries that don't
 * exist yet. AddNode merges a path into the tree and tags the matching tree list view nodes, and
 * the remaining methods read, flip or search the root node.
 */
using System;
using System.Collections;
using System.DirectoryServices;
using LidorSystems.IntegralUI.Lists;
using Melvevio.MetabaseUtl;
using Melvevio.Util;

namespace ZipEnable
{
	public class Website
	{
		public class Node
		{
			public enum CompState
			{
				Disabled = 0,
				Enabled,
				Inherit
			}

			public string name;
			/// <summary>
			/// Indexed by Settings.CompType in compNames order: 0 is static and 1 is dynamic.
			/// </summary>
			public CompState[] compState = new CompState[2] { CompState.Inherit, CompState.Inherit };

			public Node(string name)
			{
				this.name = name;
			}
		}

		public class DirNode : Node
		{
			public ArrayList nodes = new ArrayList();

			public DirNode(string name) : base(name)
			{
			}
		}

		public class SiteNode : DirNode
		{
			public SiteNode(string name) : base(name)
			{  }
		}

		public class VirDirNode : DirNode
		{
			public string path;

			public VirDirNode(string name, string path) : base(name)
			{
				this.path = path;
			}
		}

		/// <summary>
		/// Metabase property names per CompType index; the three class names are compared with each
		/// child entry's SchemaClassName.
		/// </summary>
		private string[] compNames = new string[2] { "DoStaticCompression", "DoDynamicCompression" };
		private string pathID = "Path";
		private string fileKeyName = "IIsWebFile";
		private string dirKeyName = "IIsWebDirectory";
		private string virKeyName = "IIsWebVirtualDir";
		public string name;
		public string comment;
		public string path;
		public SiteNode rootNode = new SiteNode("root");
		MetaUtl mu = Global.Instance.metaUtl;

		public Website(string name, string comment, string path)
		{
			this.name = name;
			this.comment = comment;
			this.path = path;
			LoadNode(mu.GetDirectoryEntry("W3SVC/" + name + "/" + rootNode.name), rootNode);
		}

		/// <summary>
		/// Splits the path on backslashes, where level is the segment matched against nodes and
		/// lvLevelNode is the list view node for that segment. Intermediate segments reuse or
		/// create a DirNode, and the last segment adds node unless a node of that name is already
		/// present. Example: "a\b" at level 0 with no "a" creates DirNode a, tags lvLevelNode with
		/// it, then adds node into a's list. Wherever a new directory is created, lvLevelNode must
		/// be non-null.
		/// </summary>
		public void AddNode(string path, int level, ArrayList nodes, Node node, TreeListViewNode lvLevelNode)
		{
			string[] levels = path.Split('\\');
			TreeListViewNode lvNode = null;
			// Finds the list view child for the next segment before recursing; on the last segment
			// there is no next one.
			if (levels.Length != level + 1)
			{
				foreach (TreeListViewNode lvi in lvLevelNode.Nodes)
				{
					if (lvi.Text == levels[level + 1])
					{
						lvNode = lvi;
						break;
					}
				}
			}

			int n;
			for (n = 0; n < nodes.Count; n++)
			{
				Node cur = (Node)nodes[n];
				if (levels[level] == cur.name)
				{
					// When the last segment is already present, break leaves n below Count, so
					// nothing is added.
					if (levels.Length == level + 1)
						break;
					AddNode(path, ++level, ((DirNode)cur).nodes, node, lvNode);
					return;
				}
			}
			if (n == nodes.Count)
			{
				if (levels.Length == level + 1) {
					nodes.Add(node);
				} else {
					DirNode newNode = new DirNode(levels[level]);
					nodes.Add(newNode);
					lvLevelNode.Tag = newNode;
					AddNode(path, ++level, newNode.nodes, node, lvNode);
				}
			}
		}

		public Node.CompState CompState(Settings.CompType type)
		{
			return rootNode.compState[(int)type];
		}

		public Node.CompState CompState(int compIdx)
		{
			return CompState((Settings.CompType)compIdx);
		}

		public bool CompEnabled(Settings.CompType type)
		{
			return rootNode.compState[(int)type] == Node.CompState.Enabled;
		}

		public bool CompEnabled(int compIdx)
		{
			return CompEnabled((Settings.CompType)compIdx);
		}

		/// <summary>
		/// Enabled becomes Disabled, and Disabled or Inherit becomes Enabled, so toggling never
		/// returns to Inherit.
		/// </summary>
		public void ToggleCompState(Settings.CompType type)
		{
			rootNode.compState[(int)type] = (rootNode.compState[(int)type] == Node.CompState.Enabled) ? Node.CompState.Disabled : Node.CompState.Enabled;
		}

		/// <summary>
		/// Virtual directories are skipped, so only a plain file or directory of that name is
		/// returned; a null node gives null.
		/// </summary>
		public Node GetChildNode(DirNode node, string name)
		{
			if (node == null)
				return null;

			foreach (Node child in node.nodes)
				if (child.name == name && !(child is VirDirNode))
					return child;
			return null;
		}

		/// <summary>
		/// Checks only the root's direct children, ignoring case.
		/// </summary>
		public bool VirtualDirectoryExists(string name)
		{
			foreach (Node node in rootNode.nodes)
				if (node is VirDirNode && string.Compare(node.name, name, true) == 0)
					return true;
			return false;
		}

		/// <summary>
		/// A null argument means the root. Only direct children are returned.
		/// </summary>
		public ArrayList GetVirtualDirectories(DirNode dirNode)
		{
			if (dirNode == null)
				dirNode = rootNode;

			ArrayList virDirs = new ArrayList();
			foreach (Node node in dirNode.nodes)
				if (node is VirDirNode)
					virDirs.Add(node);
			return virDirs;
		}

		/// <summary>
		/// Recurses over all file, directory and virtual directory children, so the whole tree is
		/// read when the Website is built; entries of any other class are skipped.
		/// </summary>
		private void LoadNode(DirectoryEntry entry, Node node)
		{
			for (int compIdx = 0; compIdx < compNames.Length; compIdx++)
				node.compState[compIdx] = NodeState(entry, compNames[compIdx]);
			if (node is DirNode) {
				Node kid;
				foreach (DirectoryEntry child in entry.Children) {
					if (child.SchemaClassName == fileKeyName)
						kid = new Node(child.Name);
					else if (child.SchemaClassName == virKeyName)
						kid = new VirDirNode(child.Name, (string)mu.GetPropertyValue(child, pathID));
					else if (child.SchemaClassName == dirKeyName)
						kid = new DirNode(child.Name);
					else
						continue;
					((DirNode)node).nodes.Add(kid);
					LoadNode(child, kid);
				}
			}
		}

		private Node.CompState NodeState(DirectoryEntry entry, string propertyName)
		{
			Node.CompState state = Node.CompState.Inherit;
			// The state stays Inherit when the inheritance check returns null or true, or when the
			// value itself reads as null.
			object val = mu.IsPropertyInherited(entry, propertyName);
			if (val != null && !(bool)val) {
				if ((val = mu.GetPropertyValue(entry, propertyName)) != null)
					state = ((bool)val) ? Node.CompState.Enabled : Node.CompState.Disabled;
			}
			return state;
		}

		public bool Save()
		{
			// A site removed from the metabase since loading returns false, and SaveSites then
			// reports it through its event.
			if (!mu.DirectoryExists("W3SVC/" + name))
			{
				System.Windows.Forms.MessageBox.Show("Cannot save the website " + comment + " because it no longer exists",
				                                     "Cannot save",
				                                     System.Windows.Forms.MessageBoxButtons.OK,
				                                     System.Windows.Forms.MessageBoxIcon.Hand);
				return false;
			}
			SaveNode(mu.GetDirectoryEntry("W3SVC/" + name + "/" + rootNode.name), rootNode);
			return true;
		}

		/// <summary>
		/// Children are matched by both name and schema class, so a file and a directory with the
		/// same name are different entries. An unmatched node gets a new child entry and is then
		/// saved recursively.
		/// </summary>
		public void SaveNode(DirectoryEntry entry, Node node)
		{
			for (int i = 0; i < compNames.Length; i++) {
				Node.CompState state = node.compState[i];
				// Deleting the property lets the entry inherit the setting again.
				if (state == Node.CompState.Inherit) {
					mu.DeleteProperty(entry, compNames[i]);
				} else {
					mu.SetPropertyValue(entry, compNames[i], state == Node.CompState.Enabled);
				}
			}

			if (node is DirNode) {
				string className;
				DirectoryEntry kidEntry;
				foreach (Node kidNode in ((DirNode)node).nodes) {
					className = (kidNode is VirDirNode) ? virKeyName : ((kidNode is DirNode) ? dirKeyName : fileKeyName);
					kidEntry = null;
					foreach (DirectoryEntry child in entry.Children) {
						if (child.Name == kidNode.name && child.SchemaClassName == className) {
							kidEntry = child;
							break;
						}
					}
					if (kidEntry == null)
						kidEntry = entry.Children.Add(kidNode.name, className);
					SaveNode(kidEntry, kidNode);
				}
			}
		}
	}
}
