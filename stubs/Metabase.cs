// Stand-in for the IIS metabase as ADSI shows it (System.DirectoryServices at IIS://localhost/...,
// and IISOle.IISPropertyAttribute): only the members this project calls, kept in the XML file that
// the environment variable IIS_METABASE names (seed: stubs/metabase.xml). A <key> holds its own
// <p> values (type "int" or "bool", else string) and its child keys; names match without regard
// to case, and a key shows the nearest parent's values of a property it does not hold itself.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Xml;
using System.Xml.Linq;

namespace System.DirectoryServices
{
	public class DirectoryEntry : IDisposable
	{
		private XElement key;
		private Dictionary<string, List<object>> own;
		private HashSet<string> dirty = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

		public DirectoryEntry()
		{
		}

		public DirectoryEntry(string path)
		{
			Path = path;
		}

		public string Path { get; set; }

		public string Name
		{
			get { return (string)Key.Attribute("name"); }
		}

		public string SchemaClassName
		{
			get { return (string)Key.Attribute("class"); }
		}

		public DirectoryEntries Children
		{
			get { return new DirectoryEntries(this); }
		}

		public PropertyCollection Properties
		{
			get { return new PropertyCollection(this); }
		}

		public static bool Exists(string path)
		{
			return Find(XDocument.Load(File), path) != null;
		}

		public object InvokeGet(string propertyName)
		{
			return Properties[propertyName].Value;
		}

		public object Invoke(string methodName, params object[] args)
		{
			if (methodName != "GetPropertyAttribObj")
				throw new NotSupportedException(methodName);
			return new IISOle.IISPropertyAttribute { Isinherit = !Own.ContainsKey((string)args[0]) };
		}

		/// <summary>
		/// Writes the properties changed through this entry to the file, leaving the rest as the
		/// file holds it; a property left without values is removed, so the parent's applies again.
		/// </summary>
		public void CommitChanges()
		{
			if (dirty.Count == 0)
				return;
			XDocument doc = XDocument.Load(File);
			XElement k = Find(doc, Path);
			foreach (string name in dirty)
			{
				List<XElement> old = k.Elements("p").Where(p => Is(p, name)).ToList();
				List<XElement> values = Own[name].Select(v => new XElement("p", new XAttribute("name", name),
					v is int ? new XAttribute("type", "int") : v is bool ? new XAttribute("type", "bool") : null,
					v is bool ? XmlConvert.ToString((bool)v) : v.ToString())).ToList();
				if (old.Count != 0)
					old[0].AddBeforeSelf(values);
				else
					k.AddFirst(values);
				old.Remove();
				if (Own[name].Count == 0)
					Own.Remove(name);
			}
			doc.Save(File);
			dirty.Clear();
		}

		/// <summary>
		/// Holds nothing to release: every call reads or writes the file anew.
		/// </summary>
		public void Dispose()
		{
		}

		public void DeleteTree()
		{
			XDocument doc = XDocument.Load(File);
			Find(doc, Path).Remove();
			doc.Save(File);
		}

		internal static string File
		{
			get { return Environment.GetEnvironmentVariable("IIS_METABASE"); }
		}

		internal static bool Is(XElement e, string name)
		{
			return string.Equals((string)e.Attribute("name"), name, StringComparison.OrdinalIgnoreCase);
		}

		internal static XElement Find(XDocument doc, string path)
		{
			XElement e = doc.Root;
			// The part after "IIS://host/" names the keys from the top.
			int start = path.IndexOf('/', path.IndexOf("://") + 3);
			if (start != -1)
				foreach (string part in path.Substring(start).Split(new char[] { '/' }, StringSplitOptions.RemoveEmptyEntries))
					if ((e = e.Elements("key").FirstOrDefault(c => Is(c, part))) == null)
						return null;
			return e;
		}

		/// <summary>
		/// This key as the file held it when the entry was first used.
		/// </summary>
		internal XElement Key
		{
			get
			{
				if (key == null && (key = Find(XDocument.Load(File), Path)) == null)
					throw new COMException("The system cannot find the path specified: " + Path);
				return key;
			}
		}

		private Dictionary<string, List<object>> Own
		{
			get
			{
				if (own == null)
				{
					own = new Dictionary<string, List<object>>(StringComparer.OrdinalIgnoreCase);
					foreach (XElement p in Key.Elements("p"))
					{
						string name = (string)p.Attribute("name");
						if (!own.ContainsKey(name))
							own[name] = new List<object>();
						own[name].Add(Parse(p));
					}
				}
				return own;
			}
		}

		private static object Parse(XElement p)
		{
			switch ((string)p.Attribute("type"))
			{
				case "int": return int.Parse(p.Value);
				case "bool": return bool.Parse(p.Value);
				default: return p.Value;
			}
		}

		/// <summary>
		/// The entry's own list of the property's values, or a copy of the nearest parent's.
		/// </summary>
		internal List<object> Values(string name)
		{
			if (Own.ContainsKey(name))
				return Own[name];
			for (XElement e = Key.Parent; e != null; e = e.Parent)
			{
				List<object> values = e.Elements("p").Where(p => Is(p, name)).Select(p => Parse(p)).ToList();
				if (values.Count != 0)
					return values;
			}
			return new List<object>();
		}

		internal void Set(string name, List<object> values)
		{
			Own[name] = values;
			dirty.Add(name);
		}

		internal IEnumerable<string> Names()
		{
			return Key.AncestorsAndSelf().SelectMany(e => e.Elements("p"))
				.Select(p => (string)p.Attribute("name")).Distinct(StringComparer.OrdinalIgnoreCase)
				.Where(n => Values(n).Count != 0);
		}
	}

	public class DirectoryEntries : IEnumerable
	{
		private DirectoryEntry parent;

		internal DirectoryEntries(DirectoryEntry parent)
		{
			this.parent = parent;
		}

		public IEnumerator GetEnumerator()
		{
			foreach (XElement k in parent.Key.Elements("key"))
				yield return new DirectoryEntry(parent.Path + "/" + (string)k.Attribute("name"));
		}

		/// <summary>
		/// Creates the key in the file at once; a key that is already there is opened.
		/// </summary>
		public DirectoryEntry Add(string name, string schemaClassName)
		{
			XDocument doc = XDocument.Load(DirectoryEntry.File);
			XElement k = DirectoryEntry.Find(doc, parent.Path);
			if (!k.Elements("key").Any(c => DirectoryEntry.Is(c, name)))
			{
				k.Add(new XElement("key", new XAttribute("name", name), new XAttribute("class", schemaClassName)));
				doc.Save(DirectoryEntry.File);
			}
			return new DirectoryEntry(parent.Path + "/" + name);
		}
	}

	public class PropertyCollection
	{
		private DirectoryEntry entry;

		internal PropertyCollection(DirectoryEntry entry)
		{
			this.entry = entry;
		}

		public PropertyValueCollection this[string propertyName]
		{
			get { return new PropertyValueCollection(entry, propertyName); }
		}

		public ICollection PropertyNames
		{
			get { return entry.Names().ToList(); }
		}

		public bool Contains(string propertyName)
		{
			return entry.Values(propertyName).Count != 0;
		}
	}

	/// <summary>
	/// A property's values; a change makes them the entry's own, to be written by CommitChanges.
	/// </summary>
	public class PropertyValueCollection : IEnumerable
	{
		private DirectoryEntry entry;
		private string name;
		private List<object> values;

		internal PropertyValueCollection(DirectoryEntry entry, string name)
		{
			this.entry = entry;
			this.name = name;
			values = entry.Values(name);
		}

		/// <summary>
		/// Null without a value, the value itself with one, an object[] with several.
		/// </summary>
		public object Value
		{
			get { return values.Count == 0 ? null : values.Count == 1 ? values[0] : values.ToArray(); }
			set
			{
				values.Clear();
				if (value is Array)
					values.AddRange(((Array)value).Cast<object>());
				else if (value != null)
					values.Add(value);
				entry.Set(name, values);
			}
		}

		/// <summary>
		/// Setting an index of a property without values gives it that single value.
		/// </summary>
		public object this[int index]
		{
			get { return values[index]; }
			set
			{
				if (values.Count == 0)
					values.Add(value);
				else
					values[index] = value;
				entry.Set(name, values);
			}
		}

		public int Add(object value)
		{
			values.Add(value);
			entry.Set(name, values);
			return values.Count - 1;
		}

		public void RemoveAt(int index)
		{
			values.RemoveAt(index);
			entry.Set(name, values);
		}

		public void Clear()
		{
			values.Clear();
			entry.Set(name, values);
		}

		public IEnumerator GetEnumerator()
		{
			return values.GetEnumerator();
		}
	}
}

namespace IISOle
{
	public class IISPropertyAttribute
	{
		public bool Isinherit { get; internal set; }
	}
}
