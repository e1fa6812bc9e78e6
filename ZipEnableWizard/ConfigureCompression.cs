/*
 * One wizard page that edits the settings for the compression type it is given. When built, the
 * page reads the switch, the level, both extension lists and the checked web sites from the shared
 * settings, and it writes them all back only through Go. The arrays in the settings are indexed by
 * the page's type, so a static page and a dynamic page never touch each other's entries.
 */
using System;
using System.Windows.Forms;
using Melvevio.MetabaseUtl;
using Melvevio.Util;

namespace ZipEnableWizard
{
	/// <summary>
	/// The page for one compression type: the switch, the level, the two extension lists and the
	/// web sites. Back and Next put the page's values into the settings and store the lists in the
	/// registry; Cancel leaves the settings as they were.
	/// </summary>
	public class ConfigureCompression : System.Windows.Forms.Form
	{
		private System.Windows.Forms.CheckBox enable;
		private System.Windows.Forms.Label levelLabel;
		private System.Windows.Forms.NumericUpDown level;
		private System.Windows.Forms.Label includedLabel;
		private System.Windows.Forms.ListBox included;
		private System.Windows.Forms.Button toSupported;
		private System.Windows.Forms.Button toIncluded;
		private System.Windows.Forms.Label supportedLabel;
		private System.Windows.Forms.ListBox supported;
		private System.Windows.Forms.Label sitesLabel;
		private System.Windows.Forms.CheckedListBox sites;
		private System.Windows.Forms.Button back;
		private System.Windows.Forms.Button next;
		private System.Windows.Forms.Button cancel;
		private Settings s;
		private Settings.CompType type;

		private void InitializeComponent()
		{
			this.enable = new System.Windows.Forms.CheckBox();
			this.levelLabel = new System.Windows.Forms.Label();
			this.level = new System.Windows.Forms.NumericUpDown();
			this.includedLabel = new System.Windows.Forms.Label();
			this.included = new System.Windows.Forms.ListBox();
			this.toSupported = new System.Windows.Forms.Button();
			this.toIncluded = new System.Windows.Forms.Button();
			this.supportedLabel = new System.Windows.Forms.Label();
			this.supported = new System.Windows.Forms.ListBox();
			this.sitesLabel = new System.Windows.Forms.Label();
			this.sites = new System.Windows.Forms.CheckedListBox();
			this.back = new System.Windows.Forms.Button();
			this.next = new System.Windows.Forms.Button();
			this.cancel = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.level)).BeginInit();
			this.SuspendLayout();
			// 
			// enable
			// 
			this.enable.AutoSize = true;
			this.enable.Location = new System.Drawing.Point(12, 12);
			this.enable.Name = "enable";
			this.enable.Size = new System.Drawing.Size(130, 17);
			this.enable.TabIndex = 0;
			this.enable.Text = "&Enable Compression";
			this.enable.UseVisualStyleBackColor = true;
			// 
			// levelLabel
			// 
			this.levelLabel.AutoSize = true;
			this.levelLabel.Location = new System.Drawing.Point(12, 42);
			this.levelLabel.Name = "levelLabel";
			this.levelLabel.Size = new System.Drawing.Size(130, 13);
			this.levelLabel.TabIndex = 1;
			this.levelLabel.Text = "Compression &Level (0-10):";
			// 
			// level
			// 
			this.level.Location = new System.Drawing.Point(160, 40);
			this.level.Maximum = new decimal(new int[] { 10, 0, 0, 0 });
			this.level.Name = "level";
			this.level.Size = new System.Drawing.Size(50, 20);
			this.level.TabIndex = 2;
			// 
			// includedLabel
			// 
			this.includedLabel.AutoSize = true;
			this.includedLabel.Location = new System.Drawing.Point(12, 70);
			this.includedLabel.Name = "includedLabel";
			this.includedLabel.Size = new System.Drawing.Size(105, 13);
			this.includedLabel.TabIndex = 3;
			this.includedLabel.Text = "&Included Extensions:";
			// 
			// included
			// 
			this.included.Location = new System.Drawing.Point(12, 88);
			this.included.Name = "included";
			this.included.Size = new System.Drawing.Size(150, 95);
			this.included.TabIndex = 4;
			// 
			// toSupported
			// 
			this.toSupported.Location = new System.Drawing.Point(172, 105);
			this.toSupported.Name = "toSupported";
			this.toSupported.Size = new System.Drawing.Size(33, 23);
			this.toSupported.TabIndex = 5;
			this.toSupported.Text = ">";
			this.toSupported.UseVisualStyleBackColor = true;
			this.toSupported.Click += new System.EventHandler(this.toSupported_Click);
			// 
			// toIncluded
			// 
			this.toIncluded.Location = new System.Drawing.Point(172, 140);
			this.toIncluded.Name = "toIncluded";
			this.toIncluded.Size = new System.Drawing.Size(33, 23);
			this.toIncluded.TabIndex = 6;
			this.toIncluded.Text = "<";
			this.toIncluded.UseVisualStyleBackColor = true;
			this.toIncluded.Click += new System.EventHandler(this.toIncluded_Click);
			// 
			// supportedLabel
			// 
			this.supportedLabel.AutoSize = true;
			this.supportedLabel.Location = new System.Drawing.Point(215, 70);
			this.supportedLabel.Name = "supportedLabel";
			this.supportedLabel.Size = new System.Drawing.Size(112, 13);
			this.supportedLabel.TabIndex = 7;
			this.supportedLabel.Text = "&Supported Extensions:";
			// 
			// supported
			// 
			this.supported.Location = new System.Drawing.Point(215, 88);
			this.supported.Name = "supported";
			this.supported.Size = new System.Drawing.Size(150, 95);
			this.supported.TabIndex = 8;
			// 
			// sitesLabel
			// 
			this.sitesLabel.AutoSize = true;
			this.sitesLabel.Location = new System.Drawing.Point(12, 196);
			this.sitesLabel.Name = "sitesLabel";
			this.sitesLabel.Size = new System.Drawing.Size(63, 13);
			this.sitesLabel.TabIndex = 9;
			this.sitesLabel.Text = "&Web Sites:";
			// 
			// sites
			// 
			this.sites.CheckOnClick = true;
			this.sites.Location = new System.Drawing.Point(12, 214);
			this.sites.Name = "sites";
			this.sites.Size = new System.Drawing.Size(353, 64);
			this.sites.TabIndex = 10;
			// 
			// back
			// 
			this.back.Location = new System.Drawing.Point(131, 295);
			this.back.Name = "back";
			this.back.Size = new System.Drawing.Size(75, 23);
			this.back.TabIndex = 11;
			this.back.Text = "< &Back";
			this.back.UseVisualStyleBackColor = true;
			this.back.Click += new System.EventHandler(this.back_Click);
			// 
			// next
			// 
			this.next.Location = new System.Drawing.Point(212, 295);
			this.next.Name = "next";
			this.next.Size = new System.Drawing.Size(75, 23);
			this.next.TabIndex = 12;
			this.next.Text = "&Next >";
			this.next.UseVisualStyleBackColor = true;
			this.next.Click += new System.EventHandler(this.next_Click);
			// 
			// cancel
			// 
			this.cancel.Location = new System.Drawing.Point(293, 295);
			this.cancel.Name = "cancel";
			this.cancel.Size = new System.Drawing.Size(75, 23);
			this.cancel.TabIndex = 13;
			this.cancel.Text = "Cancel";
			this.cancel.UseVisualStyleBackColor = true;
			this.cancel.Click += new System.EventHandler(this.cancel_Click);
			// 
			// ConfigureCompression
			// 
			this.AcceptButton = this.next;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(380, 330);
			this.ControlBox = false;
			this.Controls.Add(this.enable);
			this.Controls.Add(this.levelLabel);
			this.Controls.Add(this.level);
			this.Controls.Add(this.includedLabel);
			this.Controls.Add(this.included);
			this.Controls.Add(this.toSupported);
			this.Controls.Add(this.toIncluded);
			this.Controls.Add(this.supportedLabel);
			this.Controls.Add(this.supported);
			this.Controls.Add(this.sitesLabel);
			this.Controls.Add(this.sites);
			this.Controls.Add(this.back);
			this.Controls.Add(this.next);
			this.Controls.Add(this.cancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "ConfigureCompression";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			((System.ComponentModel.ISupportInitialize)(this.level)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		public ConfigureCompression(Settings s, Settings.CompType type)
		{
			InitializeComponent();
			this.s = s;
			this.type = type;
			Text = "ZipEnable Configuration Wizard - " + type + " Compression";
			enable.Text = "&Enable " + type.ToString().ToLower() + " compression";
			enable.Checked = s.compress[(int)type];
			level.Value = s.compLevel[(int)type];
			included.Items.AddRange(s.extensions[(int)type, (int)Settings.ListType.Included].ToArray());
			supported.Items.AddRange(s.extensions[(int)type, (int)Settings.ListType.Supported].ToArray());
			// Sites come from the shared metabase site list that Global reads; a site is checked
			// when its comment is among this type's websites, so sites are matched by comment.
			foreach (WebEntry w in Global.GetInstance().metaUtl.webInfo)
				sites.Items.Add(w.comment, s.websites[(int)type].Contains(w.comment));
		}

		/// <summary>
		/// Does nothing when no item is selected; the item moves to the end of the other list.
		/// </summary>
		private static void MoveSelected(ListBox from, ListBox to)
		{
			object ext = from.SelectedItem;
			if (ext != null)
			{
				from.Items.Remove(ext);
				to.Items.Add(ext);
			}
		}

		private void toSupported_Click(object sender, System.EventArgs e)
		{
			MoveSelected(included, supported);
		}

		private void toIncluded_Click(object sender, System.EventArgs e)
		{
			MoveSelected(supported, included);
		}

		/// <summary>
		/// Puts the page's values into the settings, stores the lists in the registry and closes.
		/// </summary>
		private void Go(Direction dir)
		{
			int t = (int)type;
			s.compress[t] = enable.Checked;
			s.compLevel[t] = (int)level.Value;
			// Each list is cleared and refilled from its list box, so the settings take the boxes'
			// order and content whole.
			s.extensions[t, (int)Settings.ListType.Included].Clear();
			s.extensions[t, (int)Settings.ListType.Included].AddRange(included.Items);
			s.extensions[t, (int)Settings.ListType.Supported].Clear();
			s.extensions[t, (int)Settings.ListType.Supported].AddRange(supported.Items);
			s.websites[t].Clear();
			s.websites[t].AddRange(sites.CheckedItems);
			// Runs after the lists are refilled, so the registry gets the page's new lists.
			s.SaveRegExtensions(type);
			s.dir = dir;
			Close();
		}

		private void back_Click(object sender, System.EventArgs e)
		{
			Go(Direction.Back);
		}

		private void next_Click(object sender, System.EventArgs e)
		{
			Go(Direction.Next);
		}

		private void cancel_Click(object sender, System.EventArgs e)
		{
			// Only the direction is set; the page's edits stay in the controls and never reach the
			// settings.
			s.dir = Direction.Cancel;
			Close();
		}
	}
}
