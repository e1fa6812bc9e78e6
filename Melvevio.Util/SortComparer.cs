using System.Collections;
using LidorSystems.IntegralUI.Lists;

namespace Melvevio.Util
{
	/// <summary>
	/// Orders list view items by their text.
	/// </summary>
	public class SortComparer : IComparer
	{
		public int Compare(object x, object y)
		{
			return string.Compare(((ListViewItem)x).Text, ((ListViewItem)y).Text);
		}
	}

	/// <summary>
	/// Finds all items equal, so a list view keeps them in the order they were added.
	/// </summary>
	public class NoSortComparer : IComparer
	{
		public int Compare(object x, object y)
		{
			return 0;
		}
	}
}
