using System.Collections;

namespace ZipEnable
{
	/// <summary>
	/// Asks for a user-agent pattern, new or edited. On OK a new pattern enters the table with no
	/// extensions, and an edited one takes its extensions to the new text.
	/// </summary>
	public class AddSearchString : EntryDialog
	{
		private Hashtable browserExcl;

		/// <summary>
		/// An empty code adds a pattern; any other edits that one.
		/// </summary>
		public AddSearchString(Hashtable browserExcl, string code) : base("User Agent String", code)
		{
			this.browserExcl = browserExcl;
		}

		public string GetExclusion()
		{
			return Entered;
		}

		protected override bool Holds(string text)
		{
			return browserExcl.ContainsKey(text);
		}

		protected override void Store(string text)
		{
			if(original == "")
				browserExcl[text] = new ArrayList();
			else if(text != original)
			{
				browserExcl[text] = browserExcl[original];
				browserExcl.Remove(original);
			}
		}
	}
}
