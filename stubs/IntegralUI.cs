// Stand-in for the IntegralUI list controls (LidorSystems.IntegralUI.Lists): the list view, its
// items and columns, and the tree-list node, with only the members ZipEnable calls, drawn by a
// Windows Forms ListView underneath. Items keep the order of ListViewItemSorter: Add puts an item
// after those that do not sort after it, so a sorter that finds all items equal keeps the order
// in which they were added.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace LidorSystems.IntegralUI
{
	public delegate void ObjectEventHandler(object sender, ObjectEventArgs e);

	public class ObjectEventArgs : EventArgs
	{
	}
}

namespace LidorSystems.IntegralUI.Lists
{
	public class ListView : System.Windows.Forms.ListView, ISupportInitialize
	{
		private IComparer sorter;

		public ListView()
		{
			View = View.Details;
			FullRowSelect = true;
			MultiSelect = false;
			HideSelection = false;
			HeaderStyle = ColumnHeaderStyle.Nonclickable;
			Columns = new ListViewColumnCollection(this);
			Items = new ListViewItemCollection(this);
		}

		/// <summary>
		/// Raised when an item becomes selected, by a click or by setting SelectedItem.
		/// </summary>
		public event ObjectEventHandler AfterSelect;

		public new ListViewColumnCollection Columns { get; private set; }

		public new ListViewItemCollection Items { get; private set; }

		public bool Footer { get; set; }

		public bool UseTheme { get; set; }

		public new SortOrder Sorting { get; set; }

		public ListViewItem SelectedItem
		{
			get { return SelectedItems.Count == 0 ? null : (ListViewItem)SelectedItems[0]; }
			set
			{
				SelectedItems.Clear();
				if (value != null)
					value.Selected = true;
			}
		}

		/// <summary>
		/// Setting a sorter sorts the items with it.
		/// </summary>
		public new IComparer ListViewItemSorter
		{
			get { return sorter; }
			set
			{
				sorter = value;
				Sort();
			}
		}

		public new void Sort()
		{
			if (sorter == null)
				return;
			ListViewItem selected = SelectedItem;
			ListViewItem[] sorted = base.Items.Cast<ListViewItem>().OrderBy(i => i, Comparer<ListViewItem>.Create(sorter.Compare)).ToArray();
			BeginUpdate();
			base.Items.Clear();
			base.Items.AddRange(sorted);
			SelectedItem = selected;
			EndUpdate();
		}

		public void SuspendUpdate()
		{
			BeginUpdate();
		}

		public void ResumeUpdate()
		{
			EndUpdate();
		}

		protected override void OnItemSelectionChanged(ListViewItemSelectionChangedEventArgs e)
		{
			base.OnItemSelectionChanged(e);
			if (e.IsSelected && AfterSelect != null)
				AfterSelect(this, new ObjectEventArgs());
		}

		void ISupportInitialize.BeginInit()
		{
		}

		void ISupportInitialize.EndInit()
		{
		}

		public class ListViewColumnCollection
		{
			private ListView owner;

			internal ListViewColumnCollection(ListView owner)
			{
				this.owner = owner;
			}

			public void AddRange(object[] columns)
			{
				foreach (ListViewColumn column in columns)
					((System.Windows.Forms.ListView)owner).Columns.Add(column.HeaderText, column.Width);
			}
		}

		public class ListViewItemCollection : IEnumerable
		{
			private ListView owner;

			internal ListViewItemCollection(ListView owner)
			{
				this.owner = owner;
			}

			private System.Windows.Forms.ListView.ListViewItemCollection Shown
			{
				get { return ((System.Windows.Forms.ListView)owner).Items; }
			}

			public int Count
			{
				get { return Shown.Count; }
			}

			public ListViewItem this[int index]
			{
				get { return (ListViewItem)Shown[index]; }
			}

			public ListViewItem Add(ListViewItem item)
			{
				int i = Count;
				if (owner.sorter != null)
					while (i > 0 && owner.sorter.Compare(this[i - 1], item) > 0)
						i--;
				Shown.Insert(i, item);
				return item;
			}

			public void RemoveAt(int index)
			{
				Shown.RemoveAt(index);
			}

			public void Clear()
			{
				Shown.Clear();
			}

			public IEnumerator GetEnumerator()
			{
				return Shown.GetEnumerator();
			}
		}
	}

	public class ListViewColumn
	{
		public string HeaderText { get; set; }

		public string FooterText { get; set; }

		public int Width { get; set; }
	}

	public class ListViewItem : System.Windows.Forms.ListViewItem
	{
		public ListViewItem(string text) : base(text)
		{
		}
	}

	public class TreeListViewNode : TreeNode
	{
	}
}
