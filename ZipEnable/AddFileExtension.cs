using System.Collections;

namespace ZipEnable
{
	/// <summary>
	/// Asks for a file extension of a user-agent pattern, new or edited. On OK a new extension is
	/// added to the pattern's list, and an edited one is replaced in it.
	/// </summary>
	public class AddFileExtension : EntryDialog
	{
		private ArrayList extensions;

		/// <summary>
		/// An empty ext adds an extension; any other edits that one.
		/// </summary>
		public AddFileExtension(ArrayList extensions, string ext) : base("File Extension", ext)
		{
			this.extensions = extensions;
		}

		public string GetExtension()
		{
			return Entered;
		}

		protected override bool Holds(string text)
		{
			return extensions.Contains(text);
		}

		protected override void Store(string text)
		{
			if(original == "")
				extensions.Add(text);
			else
				extensions[extensions.IndexOf(original)] = text;
		}
	}
}
