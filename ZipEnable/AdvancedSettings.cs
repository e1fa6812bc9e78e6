/*
 * A Windows Forms dialog for ZipEnable's advanced settings. It edits browser exclusions (user
 * agent strings, each with a list of file extensions), CPU roll-off values in the registry under
 * g.rootSubKey, and IIS metabase compression properties. The constructor builds the controls,
 * loads defaults and then stored values, and only then lets change handlers enable Apply. Edits
 * stay in the controls and in the browserExcl table until SaveSettings writes them. SaveSettings
 * also adds or removes the zeisapi.dll entries in the metabase and marks the dialog stale, so OK
 * can offer an IIS restart.
 */
using System;
using System.Runtime.InteropServices;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Collections;
using System.ComponentModel;
using System.DirectoryServices;
using LidorSystems.IntegralUI.Lists;
using Microsoft.Win32;
using SortComparer = Melvevio.Util.SortComparer;
using NoSortComparer = Melvevio.Util.NoSortComparer;
using RestartIIS = Melvevio.IIS.RestartIIS;
using Hashtable = System.Collections.Hashtable;
using MetaUtl = Melvevio.MetabaseUtl.MetaUtl;
using WebEntry = Melvevio.MetabaseUtl.WebEntry;
using Global = Melvevio.Util.Global;


namespace ZipEnable
{
	public class AdvancedSettings : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.TabControl tabs;
		private System.Windows.Forms.TabPage tabPage4;
		private System.Windows.Forms.TabPage tabPage5;
		private System.Windows.Forms.TabPage tabPage6;
		private System.Windows.Forms.Button ok;
		private System.Windows.Forms.Button cancel;
		private System.Windows.Forms.Button apply;
		private System.Windows.Forms.Button restoreDefBrowserExcl;
		private System.Windows.Forms.TabPage tabPage1;
		private LidorSystems.IntegralUI.Lists.ListView exclusions;
		private System.Windows.Forms.CheckBox enableBrowserExcl;
		private LidorSystems.IntegralUI.Lists.ListView extensions;
		private System.Windows.Forms.Button removeFileExt;
		private System.Windows.Forms.Button editFileExt;
		private System.Windows.Forms.Button addFileExt;
		private System.Windows.Forms.Button remove;
		private System.Windows.Forms.Button edit;
		private System.Windows.Forms.Button add;
		private System.Windows.Forms.TabPage tabPage2;
		private System.Windows.Forms.CheckBox enableRolloff;
		private System.Windows.Forms.Label cpuThresholdLabel;
		private EConTech.Windows.MACUI.MACTrackBar cpuThreshold;
		private System.Windows.Forms.TabPage tabPage3;
		private System.Windows.Forms.Button restoreDefRolloff;
		private System.Windows.Forms.CheckBox limitCacheSize;
		private System.Windows.Forms.Button browse;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox cacheDir;
		private System.Windows.Forms.Button restoreDefCache;
		private System.Windows.Forms.TextBox diskFree;
		private System.Windows.Forms.TextBox maxDiskSpace;
		private System.Windows.Forms.Label diskFreeLabel;
		private System.Windows.Forms.Label maxDiskSpaceL1;
		private System.Windows.Forms.Label maxDiskSpaceL2;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Button restoreDefCompExcl;
		private System.Windows.Forms.RadioButton enable10Agents;
		private System.Windows.Forms.RadioButton disableRangeReqs;
		private System.Windows.Forms.RadioButton enableRangeReqs;
		private System.Windows.Forms.RadioButton disableProxies;
		private System.Windows.Forms.RadioButton enableProxies;
		private System.Windows.Forms.RadioButton disable10Agents;
		private EConTech.Windows.MACUI.MACTrackBar gzipPriority;
		private System.Windows.Forms.Button restoreDefCompSchemes;
		private System.Windows.Forms.Label label14;
		private System.Windows.Forms.Label label13;
		private System.Windows.Forms.Label label12;
		private System.Windows.Forms.Label label11;
		private System.Windows.Forms.Label label10;
		private System.Windows.Forms.Label label9;
		private EConTech.Windows.MACUI.MACTrackBar deflatePriority;
		private System.Windows.Forms.Label label16;
		private System.Windows.Forms.Label label15;
		private System.Windows.Forms.Label label20;
		private System.Windows.Forms.Label label19;
		private System.Windows.Forms.Label label18;
		private System.Windows.Forms.Label label17;
		private System.Windows.Forms.Label label23;
		private System.Windows.Forms.Label label22;
		private System.Windows.Forms.Label label21;
		private System.Windows.Forms.TextBox maxQueueLen;
		private System.Windows.Forms.TextBox compBufferSize;
		private System.Windows.Forms.TextBox minCompFileSize;
		private System.Windows.Forms.TextBox ioBufferSize;
		private System.Windows.Forms.Button restoreDefMisc;
		private System.Windows.Forms.Panel panel3;
		private System.Windows.Forms.Panel panel2;
		private System.Windows.Forms.Panel panel1;
		// preferences object:
		private Settings settings;
		// this variable used to hold the extensions until "apply/ok" is pressed by the user
		private System.Collections.Hashtable browserExcl;

		// this variable is set to true when a change is made that requries an IIS restart
		private bool stale = false;

		///<summary>
		/// Clean up any resources being used.
		///</summary>
		///<param name="disposing">true if managed resources should be disposed; otherwise, false.</param>	
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null) 
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds and lays out every tab. The initial values set here, such as the checked boxes
		/// and the slider positions, are replaced by LoadSettings before the dialog is shown. Each
		/// event handler is attached after its control's starting value is set, so setting those
		/// values here raises no change events.
		/// </summary>
		private void InitializeComponent()
		{
			LidorSystems.IntegralUI.Lists.ListViewColumn listViewColumn1 = new LidorSystems.IntegralUI.Lists.ListViewColumn();
			LidorSystems.IntegralUI.Lists.ListViewColumn listViewColumn2 = new LidorSystems.IntegralUI.Lists.ListViewColumn();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AdvancedSettings));
			this.tabs = new System.Windows.Forms.TabControl();
			this.tabPage1 = new System.Windows.Forms.TabPage();
			this.extensions = new LidorSystems.IntegralUI.Lists.ListView();
			this.removeFileExt = new System.Windows.Forms.Button();
			this.editFileExt = new System.Windows.Forms.Button();
			this.addFileExt = new System.Windows.Forms.Button();
			this.remove = new System.Windows.Forms.Button();
			this.edit = new System.Windows.Forms.Button();
			this.add = new System.Windows.Forms.Button();
			this.restoreDefBrowserExcl = new System.Windows.Forms.Button();
			this.exclusions = new LidorSystems.IntegralUI.Lists.ListView();
			this.enableBrowserExcl = new System.Windows.Forms.CheckBox();
			this.tabPage2 = new System.Windows.Forms.TabPage();
			this.label16 = new System.Windows.Forms.Label();
			this.label15 = new System.Windows.Forms.Label();
			this.restoreDefRolloff = new System.Windows.Forms.Button();
			this.cpuThreshold = new EConTech.Windows.MACUI.MACTrackBar();
			this.cpuThresholdLabel = new System.Windows.Forms.Label();
			this.enableRolloff = new System.Windows.Forms.CheckBox();
			this.tabPage3 = new System.Windows.Forms.TabPage();
			this.maxDiskSpaceL2 = new System.Windows.Forms.Label();
			this.diskFree = new System.Windows.Forms.TextBox();
			this.maxDiskSpace = new System.Windows.Forms.TextBox();
			this.diskFreeLabel = new System.Windows.Forms.Label();
			this.maxDiskSpaceL1 = new System.Windows.Forms.Label();
			this.restoreDefCache = new System.Windows.Forms.Button();
			this.limitCacheSize = new System.Windows.Forms.CheckBox();
			this.browse = new System.Windows.Forms.Button();
			this.label2 = new System.Windows.Forms.Label();
			this.cacheDir = new System.Windows.Forms.TextBox();
			this.tabPage4 = new System.Windows.Forms.TabPage();
			this.panel3 = new System.Windows.Forms.Panel();
			this.enableRangeReqs = new System.Windows.Forms.RadioButton();
			this.disableRangeReqs = new System.Windows.Forms.RadioButton();
			this.panel2 = new System.Windows.Forms.Panel();
			this.enableProxies = new System.Windows.Forms.RadioButton();
			this.disableProxies = new System.Windows.Forms.RadioButton();
			this.panel1 = new System.Windows.Forms.Panel();
			this.enable10Agents = new System.Windows.Forms.RadioButton();
			this.disable10Agents = new System.Windows.Forms.RadioButton();
			this.label8 = new System.Windows.Forms.Label();
			this.label7 = new System.Windows.Forms.Label();
			this.label6 = new System.Windows.Forms.Label();
			this.restoreDefCompExcl = new System.Windows.Forms.Button();
			this.tabPage5 = new System.Windows.Forms.TabPage();
			this.restoreDefCompSchemes = new System.Windows.Forms.Button();
			this.label14 = new System.Windows.Forms.Label();
			this.label13 = new System.Windows.Forms.Label();
			this.label12 = new System.Windows.Forms.Label();
			this.label11 = new System.Windows.Forms.Label();
			this.label10 = new System.Windows.Forms.Label();
			this.label9 = new System.Windows.Forms.Label();
			this.deflatePriority = new EConTech.Windows.MACUI.MACTrackBar();
			this.gzipPriority = new EConTech.Windows.MACUI.MACTrackBar();
			this.tabPage6 = new System.Windows.Forms.TabPage();
			this.restoreDefMisc = new System.Windows.Forms.Button();
			this.label23 = new System.Windows.Forms.Label();
			this.label22 = new System.Windows.Forms.Label();
			this.label21 = new System.Windows.Forms.Label();
			this.maxQueueLen = new System.Windows.Forms.TextBox();
			this.compBufferSize = new System.Windows.Forms.TextBox();
			this.minCompFileSize = new System.Windows.Forms.TextBox();
			this.ioBufferSize = new System.Windows.Forms.TextBox();
			this.label20 = new System.Windows.Forms.Label();
			this.label19 = new System.Windows.Forms.Label();
			this.label18 = new System.Windows.Forms.Label();
			this.label17 = new System.Windows.Forms.Label();
			this.ok = new System.Windows.Forms.Button();
			this.cancel = new System.Windows.Forms.Button();
			this.apply = new System.Windows.Forms.Button();
			this.tabs.SuspendLayout();
			this.tabPage1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.extensions)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.exclusions)).BeginInit();
			this.tabPage2.SuspendLayout();
			this.tabPage3.SuspendLayout();
			this.tabPage4.SuspendLayout();
			this.panel3.SuspendLayout();
			this.panel2.SuspendLayout();
			this.panel1.SuspendLayout();
			this.tabPage5.SuspendLayout();
			this.tabPage6.SuspendLayout();
			this.SuspendLayout();
			// 
			// tabs
			// 
			this.tabs.Controls.Add(this.tabPage1);
			this.tabs.Controls.Add(this.tabPage2);
			this.tabs.Controls.Add(this.tabPage3);
			this.tabs.Controls.Add(this.tabPage4);
			this.tabs.Controls.Add(this.tabPage5);
			this.tabs.Controls.Add(this.tabPage6);
			this.tabs.Location = new System.Drawing.Point(13, 13);
			this.tabs.Multiline = true;
			this.tabs.Name = "tabs";
			this.tabs.SelectedIndex = 0;
			this.tabs.Size = new System.Drawing.Size(475, 320);
			this.tabs.TabIndex = 0;
			// 
			// tabPage1
			// 
			this.tabPage1.Controls.Add(this.extensions);
			this.tabPage1.Controls.Add(this.removeFileExt);
			this.tabPage1.Controls.Add(this.editFileExt);
			this.tabPage1.Controls.Add(this.addFileExt);
			this.tabPage1.Controls.Add(this.remove);
			this.tabPage1.Controls.Add(this.edit);
			this.tabPage1.Controls.Add(this.add);
			this.tabPage1.Controls.Add(this.restoreDefBrowserExcl);
			this.tabPage1.Controls.Add(this.exclusions);
			this.tabPage1.Controls.Add(this.enableBrowserExcl);
			this.tabPage1.Location = new System.Drawing.Point(4, 40);
			this.tabPage1.Name = "tabPage1";
			this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
			this.tabPage1.Size = new System.Drawing.Size(467, 276);
			this.tabPage1.TabIndex = 0;
			this.tabPage1.Text = "Browser Compatibility";
			this.tabPage1.UseVisualStyleBackColor = true;
			// 
			// extensions
			// 
			listViewColumn1.FooterText = "Footer 1";
			listViewColumn1.HeaderText = "File Extensions";
			listViewColumn1.Width = 83;
			this.extensions.Columns.AddRange(new object[] {
            listViewColumn1});
			this.extensions.Cursor = System.Windows.Forms.Cursors.Default;
			this.extensions.Footer = false;
			this.extensions.Location = new System.Drawing.Point(270, 56);
			this.extensions.Name = "extensions";
			this.extensions.Size = new System.Drawing.Size(114, 175);
			this.extensions.TabIndex = 5;
			this.extensions.Text = "listView2";
			this.extensions.UseTheme = true;
			this.extensions.DoubleClick += new System.EventHandler(this.extensions_DoubleClick);
			this.extensions.AfterSelect += new LidorSystems.IntegralUI.ObjectEventHandler(this.extensions_AfterSelect);
			// 
			// removeFileExt
			// 
			this.removeFileExt.Enabled = false;
			this.removeFileExt.Location = new System.Drawing.Point(393, 114);
			this.removeFileExt.Name = "removeFileExt";
			this.removeFileExt.Size = new System.Drawing.Size(62, 23);
			this.removeFileExt.TabIndex = 8;
			this.removeFileExt.Text = "Remo&ve";
			this.removeFileExt.UseVisualStyleBackColor = true;
			this.removeFileExt.Click += new System.EventHandler(this.removeFileExt_Click);
			// 
			// editFileExt
			// 
			this.editFileExt.Enabled = false;
			this.editFileExt.Location = new System.Drawing.Point(393, 85);
			this.editFileExt.Name = "editFileExt";
			this.editFileExt.Size = new System.Drawing.Size(62, 23);
			this.editFileExt.TabIndex = 7;
			this.editFileExt.Text = "Edi&t...";
			this.editFileExt.UseVisualStyleBackColor = true;
			this.editFileExt.Click += new System.EventHandler(this.editFileExt_Click);
			// 
			// addFileExt
			// 
			this.addFileExt.Location = new System.Drawing.Point(393, 56);
			this.addFileExt.Name = "addFileExt";
			this.addFileExt.Size = new System.Drawing.Size(62, 23);
			this.addFileExt.TabIndex = 6;
			this.addFileExt.Text = "Add...";
			this.addFileExt.UseVisualStyleBackColor = true;
			this.addFileExt.Click += new System.EventHandler(this.addFileExt_Click);
			// 
			// remove
			// 
			this.remove.Enabled = false;
			this.remove.Location = new System.Drawing.Point(195, 114);
			this.remove.Name = "remove";
			this.remove.Size = new System.Drawing.Size(62, 23);
			this.remove.TabIndex = 4;
			this.remove.Text = "&Remove";
			this.remove.UseVisualStyleBackColor = true;
			this.remove.Click += new System.EventHandler(this.remove_Click);
			// 
			// edit
			// 
			this.edit.Enabled = false;
			this.edit.Location = new System.Drawing.Point(195, 85);
			this.edit.Name = "edit";
			this.edit.Size = new System.Drawing.Size(62, 23);
			this.edit.TabIndex = 3;
			this.edit.Text = "&Edit...";
			this.edit.UseVisualStyleBackColor = true;
			this.edit.Click += new System.EventHandler(this.edit_Click);
			// 
			// add
			// 
			this.add.Location = new System.Drawing.Point(195, 56);
			this.add.Name = "add";
			this.add.Size = new System.Drawing.Size(62, 23);
			this.add.TabIndex = 2;
			this.add.Text = "Add...";
			this.add.UseVisualStyleBackColor = true;
			this.add.Click += new System.EventHandler(this.add_Click);
			// 
			// restoreDefBrowserExcl
			// 
			this.restoreDefBrowserExcl.Location = new System.Drawing.Point(17, 237);
			this.restoreDefBrowserExcl.Name = "restoreDefBrowserExcl";
			this.restoreDefBrowserExcl.Size = new System.Drawing.Size(98, 23);
			this.restoreDefBrowserExcl.TabIndex = 9;
			this.restoreDefBrowserExcl.Text = "Restore &Defaults";
			this.restoreDefBrowserExcl.UseVisualStyleBackColor = true;
			this.restoreDefBrowserExcl.Click += new System.EventHandler(this.restoreDefBrowserExcl_Click);
			// 
			// exclusions
			// 
			listViewColumn2.FooterText = "Footer 1";
			listViewColumn2.HeaderText = "User Agent Strings";
			listViewColumn2.Width = 137;
			this.exclusions.Columns.AddRange(new object[] {
            listViewColumn2});
			this.exclusions.Cursor = System.Windows.Forms.Cursors.Default;
			this.exclusions.Footer = false;
			this.exclusions.Location = new System.Drawing.Point(17, 56);
			this.exclusions.Name = "exclusions";
			this.exclusions.Size = new System.Drawing.Size(170, 169);
			this.exclusions.Sorting = System.Windows.Forms.SortOrder.Ascending;
			this.exclusions.TabIndex = 1;
			this.exclusions.Text = "listView1";
			this.exclusions.UseTheme = true;
			this.exclusions.DoubleClick += new System.EventHandler(this.exclusions_DoubleClick);
			this.exclusions.AfterSelect += new LidorSystems.IntegralUI.ObjectEventHandler(this.exclusions_AfterSelect);
			// 
			// enableBrowserExcl
			// 
			this.enableBrowserExcl.AutoSize = true;
			this.enableBrowserExcl.Checked = true;
			this.enableBrowserExcl.CheckState = System.Windows.Forms.CheckState.Checked;
			this.enableBrowserExcl.Location = new System.Drawing.Point(17, 26);
			this.enableBrowserExcl.Name = "enableBrowserExcl";
			this.enableBrowserExcl.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
			this.enableBrowserExcl.Size = new System.Drawing.Size(153, 17);
			this.enableBrowserExcl.TabIndex = 0;
			this.enableBrowserExcl.Text = "Enable &Browser Exclusions";
			this.enableBrowserExcl.UseVisualStyleBackColor = true;
			this.enableBrowserExcl.CheckedChanged += new System.EventHandler(this.enableBrowserExcl_CheckedChanged);
			// 
			// tabPage2
			// 
			this.tabPage2.Controls.Add(this.label16);
			this.tabPage2.Controls.Add(this.label15);
			this.tabPage2.Controls.Add(this.restoreDefRolloff);
			this.tabPage2.Controls.Add(this.cpuThreshold);
			this.tabPage2.Controls.Add(this.cpuThresholdLabel);
			this.tabPage2.Controls.Add(this.enableRolloff);
			this.tabPage2.Location = new System.Drawing.Point(4, 40);
			this.tabPage2.Name = "tabPage2";
			this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
			this.tabPage2.Size = new System.Drawing.Size(467, 276);
			this.tabPage2.TabIndex = 1;
			this.tabPage2.Text = "CPU Roll-off";
			this.tabPage2.UseVisualStyleBackColor = true;
			// 
			// label16
			// 
			this.label16.AutoSize = true;
			this.label16.ForeColor = System.Drawing.Color.Black;
			this.label16.Location = new System.Drawing.Point(408, 86);
			this.label16.Name = "label16";
			this.label16.Size = new System.Drawing.Size(15, 13);
			this.label16.TabIndex = 4;
			this.label16.Text = "%";
			// 
			// label15
			// 
			this.label15.AutoSize = true;
			this.label15.Location = new System.Drawing.Point(18, 27);
			this.label15.Name = "label15";
			this.label15.Size = new System.Drawing.Size(104, 13);
			this.label15.TabIndex = 0;
			this.label15.Text = "&Enable CPU Roll-off:";
			// 
			// restoreDefRolloff
			// 
			this.restoreDefRolloff.Location = new System.Drawing.Point(17, 237);
			this.restoreDefRolloff.Name = "restoreDefRolloff";
			this.restoreDefRolloff.Size = new System.Drawing.Size(98, 23);
			this.restoreDefRolloff.TabIndex = 5;
			this.restoreDefRolloff.Text = "Restore &Defaults";
			this.restoreDefRolloff.UseVisualStyleBackColor = true;
			this.restoreDefRolloff.Click += new System.EventHandler(this.restoreDefRolloff_Click);
			// 
			// cpuThreshold
			// 
			this.cpuThreshold.BackColor = System.Drawing.Color.Transparent;
			this.cpuThreshold.BorderColor = System.Drawing.SystemColors.ActiveBorder;
			this.cpuThreshold.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.cpuThreshold.ForeColor = System.Drawing.Color.Black;
			this.cpuThreshold.IndentHeight = 6;
			this.cpuThreshold.Location = new System.Drawing.Point(179, 80);
			this.cpuThreshold.Maximum = 100;
			this.cpuThreshold.Minimum = 50;
			this.cpuThreshold.Name = "cpuThreshold";
			this.cpuThreshold.Size = new System.Drawing.Size(234, 46);
			this.cpuThreshold.TabIndex = 3;
			this.cpuThreshold.TextTickStyle = System.Windows.Forms.TickStyle.TopLeft;
			this.cpuThreshold.TickColor = System.Drawing.Color.Black;
			this.cpuThreshold.TickFrequency = 5;
			this.cpuThreshold.TickHeight = 4;
			this.cpuThreshold.TickStyle = System.Windows.Forms.TickStyle.TopLeft;
			this.cpuThreshold.TrackerColor = System.Drawing.Color.FromArgb(((int)(((byte)(24)))), ((int)(((byte)(130)))), ((int)(((byte)(198)))));
			this.cpuThreshold.TrackerSize = new System.Drawing.Size(16, 16);
			this.cpuThreshold.TrackLineColor = System.Drawing.Color.FromArgb(((int)(((byte)(90)))), ((int)(((byte)(93)))), ((int)(((byte)(90)))));
			this.cpuThreshold.TrackLineHeight = 3;
			this.cpuThreshold.Value = 85;
			this.cpuThreshold.ValueChanged += new EConTech.Windows.MACUI.ValueChangedHandler(this.cpuThreshold_ValueChanged);
			// 
			// cpuThresholdLabel
			// 
			this.cpuThresholdLabel.AutoSize = true;
			this.cpuThresholdLabel.Location = new System.Drawing.Point(18, 106);
			this.cpuThresholdLabel.Name = "cpuThresholdLabel";
			this.cpuThresholdLabel.Size = new System.Drawing.Size(116, 13);
			this.cpuThresholdLabel.TabIndex = 2;
			this.cpuThresholdLabel.Text = "&CPU Usage Threshold:";
			// 
			// enableRolloff
			// 
			this.enableRolloff.AutoSize = true;
			this.enableRolloff.Checked = true;
			this.enableRolloff.CheckState = System.Windows.Forms.CheckState.Checked;
			this.enableRolloff.Location = new System.Drawing.Point(194, 27);
			this.enableRolloff.Name = "enableRolloff";
			this.enableRolloff.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
			this.enableRolloff.Size = new System.Drawing.Size(15, 14);
			this.enableRolloff.TabIndex = 1;
			this.enableRolloff.UseVisualStyleBackColor = true;
			this.enableRolloff.CheckedChanged += new System.EventHandler(this.enableRolloff_CheckedChanged);
			// 
			// tabPage3
			// 
			this.tabPage3.Controls.Add(this.maxDiskSpaceL2);
			this.tabPage3.Controls.Add(this.diskFree);
			this.tabPage3.Controls.Add(this.maxDiskSpace);
			this.tabPage3.Controls.Add(this.diskFreeLabel);
			this.tabPage3.Controls.Add(this.maxDiskSpaceL1);
			this.tabPage3.Controls.Add(this.restoreDefCache);
			this.tabPage3.Controls.Add(this.limitCacheSize);
			this.tabPage3.Controls.Add(this.browse);
			this.tabPage3.Controls.Add(this.label2);
			this.tabPage3.Controls.Add(this.cacheDir);
			this.tabPage3.Location = new System.Drawing.Point(4, 40);
			this.tabPage3.Name = "tabPage3";
			this.tabPage3.Size = new System.Drawing.Size(467, 276);
			this.tabPage3.TabIndex = 2;
			this.tabPage3.Text = "Cache Settings";
			this.tabPage3.UseVisualStyleBackColor = true;
			// 
			// maxDiskSpaceL2
			// 
			this.maxDiskSpaceL2.AutoSize = true;
			this.maxDiskSpaceL2.Location = new System.Drawing.Point(323, 146);
			this.maxDiskSpaceL2.Name = "maxDiskSpaceL2";
			this.maxDiskSpaceL2.Size = new System.Drawing.Size(23, 13);
			this.maxDiskSpaceL2.TabIndex = 6;
			this.maxDiskSpaceL2.Text = "MB";
			// 
			// diskFree
			// 
			this.diskFree.Location = new System.Drawing.Point(221, 177);
			this.diskFree.Name = "diskFree";
			this.diskFree.Size = new System.Drawing.Size(100, 20);
			this.diskFree.TabIndex = 8;
			this.diskFree.Text = "256";
			this.diskFree.TextChanged += new System.EventHandler(this.diskFree_TextChanged);
			// 
			// maxDiskSpace
			// 
			this.maxDiskSpace.Location = new System.Drawing.Point(221, 142);
			this.maxDiskSpace.Name = "maxDiskSpace";
			this.maxDiskSpace.Size = new System.Drawing.Size(100, 20);
			this.maxDiskSpace.TabIndex = 5;
			this.maxDiskSpace.Text = "95";
			this.maxDiskSpace.TextChanged += new System.EventHandler(this.maxDiskSpace_TextChanged);
			// 
			// diskFreeLabel
			// 
			this.diskFreeLabel.AutoSize = true;
			this.diskFreeLabel.Location = new System.Drawing.Point(54, 177);
			this.diskFreeLabel.Name = "diskFreeLabel";
			this.diskFreeLabel.Size = new System.Drawing.Size(138, 13);
			this.diskFreeLabel.TabIndex = 7;
			this.diskFreeLabel.Text = "&Files Deleted Per Disk Free:";
			// 
			// maxDiskSpaceL1
			// 
			this.maxDiskSpaceL1.AutoSize = true;
			this.maxDiskSpaceL1.Location = new System.Drawing.Point(54, 142);
			this.maxDiskSpaceL1.Name = "maxDiskSpaceL1";
			this.maxDiskSpaceL1.Size = new System.Drawing.Size(146, 13);
			this.maxDiskSpaceL1.TabIndex = 4;
			this.maxDiskSpaceL1.Text = "&Maximum Disk Space Usage:";
			// 
			// restoreDefCache
			// 
			this.restoreDefCache.Location = new System.Drawing.Point(17, 237);
			this.restoreDefCache.Name = "restoreDefCache";
			this.restoreDefCache.Size = new System.Drawing.Size(98, 23);
			this.restoreDefCache.TabIndex = 9;
			this.restoreDefCache.Text = "Restore &Defaults";
			this.restoreDefCache.UseVisualStyleBackColor = true;
			this.restoreDefCache.Click += new System.EventHandler(this.restoreDefCache_Click);
			// 
			// limitCacheSize
			// 
			this.limitCacheSize.AutoSize = true;
			this.limitCacheSize.Checked = true;
			this.limitCacheSize.CheckState = System.Windows.Forms.CheckState.Checked;
			this.limitCacheSize.Location = new System.Drawing.Point(21, 98);
			this.limitCacheSize.Name = "limitCacheSize";
			this.limitCacheSize.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
			this.limitCacheSize.Size = new System.Drawing.Size(107, 17);
			this.limitCacheSize.TabIndex = 3;
			this.limitCacheSize.Text = "&Limit Cache Size:";
			this.limitCacheSize.TextAlign = System.Drawing.ContentAlignment.TopLeft;
			this.limitCacheSize.UseVisualStyleBackColor = true;
			this.limitCacheSize.CheckedChanged += new System.EventHandler(this.limitCacheSize_CheckedChanged);
			// 
			// browse
			// 
			this.browse.Location = new System.Drawing.Point(343, 47);
			this.browse.Name = "browse";
			this.browse.Size = new System.Drawing.Size(75, 23);
			this.browse.TabIndex = 2;
			this.browse.Text = "&Browse...";
			this.browse.UseVisualStyleBackColor = true;
			this.browse.Click += new System.EventHandler(this.browse_Click);
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(21, 51);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(86, 13);
			this.label2.TabIndex = 0;
			this.label2.Text = "&Cache Directory:";
			// 
			// cacheDir
			// 
			this.cacheDir.Location = new System.Drawing.Point(113, 48);
			this.cacheDir.Name = "cacheDir";
			this.cacheDir.Size = new System.Drawing.Size(224, 20);
			this.cacheDir.TabIndex = 1;
			this.cacheDir.Text = "%Windir%\\IIS Temporary Compressed Files";
			// 
			// tabPage4
			// 
			this.tabPage4.Controls.Add(this.panel3);
			this.tabPage4.Controls.Add(this.panel2);
			this.tabPage4.Controls.Add(this.panel1);
			this.tabPage4.Controls.Add(this.label8);
			this.tabPage4.Controls.Add(this.label7);
			this.tabPage4.Controls.Add(this.label6);
			this.tabPage4.Controls.Add(this.restoreDefCompExcl);
			this.tabPage4.Location = new System.Drawing.Point(4, 40);
			this.tabPage4.Name = "tabPage4";
			this.tabPage4.Size = new System.Drawing.Size(467, 276);
			this.tabPage4.TabIndex = 3;
			this.tabPage4.Text = "Compression Exclusion";
			this.tabPage4.UseVisualStyleBackColor = true;
			// 
			// panel3
			// 
			this.panel3.Controls.Add(this.enableRangeReqs);
			this.panel3.Controls.Add(this.disableRangeReqs);
			this.panel3.Location = new System.Drawing.Point(240, 132);
			this.panel3.Name = "panel3";
			this.panel3.Size = new System.Drawing.Size(146, 29);
			this.panel3.TabIndex = 5;
			// 
			// enableRangeReqs
			// 
			this.enableRangeReqs.AutoSize = true;
			this.enableRangeReqs.Checked = true;
			this.enableRangeReqs.Location = new System.Drawing.Point(9, 6);
			this.enableRangeReqs.Name = "enableRangeReqs";
			this.enableRangeReqs.Size = new System.Drawing.Size(58, 17);
			this.enableRangeReqs.TabIndex = 0;
			this.enableRangeReqs.TabStop = true;
			this.enableRangeReqs.Text = "Enable";
			this.enableRangeReqs.UseVisualStyleBackColor = true;
			this.enableRangeReqs.CheckedChanged += new System.EventHandler(this.enableRangeReqs_CheckedChanged);
			// 
			// disableRangeReqs
			// 
			this.disableRangeReqs.AutoSize = true;
			this.disableRangeReqs.Location = new System.Drawing.Point(79, 6);
			this.disableRangeReqs.Name = "disableRangeReqs";
			this.disableRangeReqs.Size = new System.Drawing.Size(60, 17);
			this.disableRangeReqs.TabIndex = 1;
			this.disableRangeReqs.Text = "Disable";
			this.disableRangeReqs.UseVisualStyleBackColor = true;
			// 
			// panel2
			// 
			this.panel2.Controls.Add(this.enableProxies);
			this.panel2.Controls.Add(this.disableProxies);
			this.panel2.Location = new System.Drawing.Point(240, 93);
			this.panel2.Name = "panel2";
			this.panel2.Size = new System.Drawing.Size(146, 29);
			this.panel2.TabIndex = 3;
			// 
			// enableProxies
			// 
			this.enableProxies.AutoSize = true;
			this.enableProxies.Location = new System.Drawing.Point(9, 6);
			this.enableProxies.Name = "enableProxies";
			this.enableProxies.Size = new System.Drawing.Size(58, 17);
			this.enableProxies.TabIndex = 0;
			this.enableProxies.Text = "Enable";
			this.enableProxies.UseVisualStyleBackColor = true;
			this.enableProxies.CheckedChanged += new System.EventHandler(this.enableProxies_CheckedChanged);
			// 
			// disableProxies
			// 
			this.disableProxies.AutoSize = true;
			this.disableProxies.Checked = true;
			this.disableProxies.Location = new System.Drawing.Point(79, 6);
			this.disableProxies.Name = "disableProxies";
			this.disableProxies.Size = new System.Drawing.Size(60, 17);
			this.disableProxies.TabIndex = 1;
			this.disableProxies.TabStop = true;
			this.disableProxies.Text = "Disable";
			this.disableProxies.UseVisualStyleBackColor = true;
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.enable10Agents);
			this.panel1.Controls.Add(this.disable10Agents);
			this.panel1.Location = new System.Drawing.Point(240, 52);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(146, 30);
			this.panel1.TabIndex = 1;
			// 
			// enable10Agents
			// 
			this.enable10Agents.AutoSize = true;
			this.enable10Agents.Location = new System.Drawing.Point(9, 7);
			this.enable10Agents.Name = "enable10Agents";
			this.enable10Agents.Size = new System.Drawing.Size(58, 17);
			this.enable10Agents.TabIndex = 0;
			this.enable10Agents.Text = "Enable";
			this.enable10Agents.UseVisualStyleBackColor = true;
			this.enable10Agents.CheckedChanged += new System.EventHandler(this.enable10Agents_CheckedChanged);
			// 
			// disable10Agents
			// 
			this.disable10Agents.AutoSize = true;
			this.disable10Agents.Checked = true;
			this.disable10Agents.Location = new System.Drawing.Point(79, 7);
			this.disable10Agents.Name = "disable10Agents";
			this.disable10Agents.Size = new System.Drawing.Size(60, 17);
			this.disable10Agents.TabIndex = 1;
			this.disable10Agents.TabStop = true;
			this.disable10Agents.Text = "Disable";
			this.disable10Agents.UseVisualStyleBackColor = true;
			// 
			// label8
			// 
			this.label8.AutoSize = true;
			this.label8.Location = new System.Drawing.Point(17, 138);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(168, 13);
			this.label8.TabIndex = 4;
			this.label8.Text = "Compression for &Range Requests:";
			// 
			// label7
			// 
			this.label7.AutoSize = true;
			this.label7.Location = new System.Drawing.Point(17, 99);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(213, 13);
			this.label7.TabIndex = 2;
			this.label7.Text = "Compression for Requests Through &Proxies:";
			// 
			// label6
			// 
			this.label6.AutoSize = true;
			this.label6.Location = new System.Drawing.Point(17, 60);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(196, 13);
			this.label6.TabIndex = 0;
			this.label6.Text = "Compression for &HTTP 1.0 User Agents:";
			// 
			// restoreDefCompExcl
			// 
			this.restoreDefCompExcl.Location = new System.Drawing.Point(17, 237);
			this.restoreDefCompExcl.Name = "restoreDefCompExcl";
			this.restoreDefCompExcl.Size = new System.Drawing.Size(98, 23);
			this.restoreDefCompExcl.TabIndex = 6;
			this.restoreDefCompExcl.Text = "Restore &Defaults";
			this.restoreDefCompExcl.UseVisualStyleBackColor = true;
			this.restoreDefCompExcl.Click += new System.EventHandler(this.restoreDefCompExcl_Click);
			// 
			// tabPage5
			// 
			this.tabPage5.Controls.Add(this.restoreDefCompSchemes);
			this.tabPage5.Controls.Add(this.label14);
			this.tabPage5.Controls.Add(this.label13);
			this.tabPage5.Controls.Add(this.label12);
			this.tabPage5.Controls.Add(this.label11);
			this.tabPage5.Controls.Add(this.label10);
			this.tabPage5.Controls.Add(this.label9);
			this.tabPage5.Controls.Add(this.deflatePriority);
			this.tabPage5.Controls.Add(this.gzipPriority);
			this.tabPage5.Location = new System.Drawing.Point(4, 40);
			this.tabPage5.Name = "tabPage5";
			this.tabPage5.Size = new System.Drawing.Size(467, 276);
			this.tabPage5.TabIndex = 4;
			this.tabPage5.Text = "Compression Schemes";
			this.tabPage5.UseVisualStyleBackColor = true;
			// 
			// restoreDefCompSchemes
			// 
			this.restoreDefCompSchemes.Location = new System.Drawing.Point(17, 237);
			this.restoreDefCompSchemes.Name = "restoreDefCompSchemes";
			this.restoreDefCompSchemes.Size = new System.Drawing.Size(98, 23);
			this.restoreDefCompSchemes.TabIndex = 8;
			this.restoreDefCompSchemes.Text = "Restore &Defaults";
			this.restoreDefCompSchemes.UseVisualStyleBackColor = true;
			this.restoreDefCompSchemes.Click += new System.EventHandler(this.restoreDefCompSchemes_Click);
			// 
			// label14
			// 
			this.label14.AutoSize = true;
			this.label14.Location = new System.Drawing.Point(387, 159);
			this.label14.Name = "label14";
			this.label14.Size = new System.Drawing.Size(38, 13);
			this.label14.TabIndex = 7;
			this.label14.Text = "Higher";
			// 
			// label13
			// 
			this.label13.AutoSize = true;
			this.label13.Location = new System.Drawing.Point(387, 85);
			this.label13.Name = "label13";
			this.label13.Size = new System.Drawing.Size(38, 13);
			this.label13.TabIndex = 3;
			this.label13.Text = "Higher";
			// 
			// label12
			// 
			this.label12.AutoSize = true;
			this.label12.Location = new System.Drawing.Point(175, 159);
			this.label12.Name = "label12";
			this.label12.Size = new System.Drawing.Size(36, 13);
			this.label12.TabIndex = 5;
			this.label12.Text = "Lower";
			// 
			// label11
			// 
			this.label11.AutoSize = true;
			this.label11.Location = new System.Drawing.Point(175, 85);
			this.label11.Name = "label11";
			this.label11.Size = new System.Drawing.Size(36, 13);
			this.label11.TabIndex = 1;
			this.label11.Text = "Lower";
			// 
			// label10
			// 
			this.label10.AutoSize = true;
			this.label10.Location = new System.Drawing.Point(28, 158);
			this.label10.Name = "label10";
			this.label10.Size = new System.Drawing.Size(78, 13);
			this.label10.TabIndex = 4;
			this.label10.Text = "De&flate Priority:";
			// 
			// label9
			// 
			this.label9.AutoSize = true;
			this.label9.Location = new System.Drawing.Point(29, 85);
			this.label9.Name = "label9";
			this.label9.Size = new System.Drawing.Size(65, 13);
			this.label9.TabIndex = 0;
			this.label9.Text = "&Gzip Priority:";
			// 
			// deflatePriority
			// 
			this.deflatePriority.BackColor = System.Drawing.Color.Transparent;
			this.deflatePriority.BorderColor = System.Drawing.SystemColors.ActiveBorder;
			this.deflatePriority.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.deflatePriority.ForeColor = System.Drawing.Color.Black;
			this.deflatePriority.IndentHeight = 6;
			this.deflatePriority.Location = new System.Drawing.Point(213, 133);
			this.deflatePriority.Maximum = 10;
			this.deflatePriority.Minimum = 1;
			this.deflatePriority.Name = "deflatePriority";
			this.deflatePriority.Size = new System.Drawing.Size(171, 46);
			this.deflatePriority.TabIndex = 6;
			this.deflatePriority.TextTickStyle = System.Windows.Forms.TickStyle.TopLeft;
			this.deflatePriority.TickColor = System.Drawing.Color.Black;
			this.deflatePriority.TickHeight = 4;
			this.deflatePriority.TickStyle = System.Windows.Forms.TickStyle.TopLeft;
			this.deflatePriority.TrackerColor = System.Drawing.Color.FromArgb(((int)(((byte)(24)))), ((int)(((byte)(130)))), ((int)(((byte)(198)))));
			this.deflatePriority.TrackerSize = new System.Drawing.Size(16, 16);
			this.deflatePriority.TrackLineColor = System.Drawing.Color.FromArgb(((int)(((byte)(90)))), ((int)(((byte)(93)))), ((int)(((byte)(90)))));
			this.deflatePriority.TrackLineHeight = 3;
			this.deflatePriority.Value = 1;
			this.deflatePriority.ValueChanged += new EConTech.Windows.MACUI.ValueChangedHandler(this.deflatePriority_ValueChanged);
			// 
			// gzipPriority
			// 
			this.gzipPriority.BackColor = System.Drawing.Color.Transparent;
			this.gzipPriority.BorderColor = System.Drawing.SystemColors.ActiveBorder;
			this.gzipPriority.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.gzipPriority.ForeColor = System.Drawing.Color.Black;
			this.gzipPriority.IndentHeight = 6;
			this.gzipPriority.Location = new System.Drawing.Point(213, 60);
			this.gzipPriority.Maximum = 10;
			this.gzipPriority.Minimum = 1;
			this.gzipPriority.Name = "gzipPriority";
			this.gzipPriority.Size = new System.Drawing.Size(171, 46);
			this.gzipPriority.TabIndex = 2;
			this.gzipPriority.TextTickStyle = System.Windows.Forms.TickStyle.TopLeft;
			this.gzipPriority.TickColor = System.Drawing.Color.Black;
			this.gzipPriority.TickHeight = 4;
			this.gzipPriority.TickStyle = System.Windows.Forms.TickStyle.TopLeft;
			this.gzipPriority.TrackerColor = System.Drawing.Color.FromArgb(((int)(((byte)(24)))), ((int)(((byte)(130)))), ((int)(((byte)(198)))));
			this.gzipPriority.TrackerSize = new System.Drawing.Size(16, 16);
			this.gzipPriority.TrackLineColor = System.Drawing.Color.FromArgb(((int)(((byte)(90)))), ((int)(((byte)(93)))), ((int)(((byte)(90)))));
			this.gzipPriority.TrackLineHeight = 3;
			this.gzipPriority.Value = 2;
			this.gzipPriority.ValueChanged += new EConTech.Windows.MACUI.ValueChangedHandler(this.gzipPriority_ValueChanged);
			// 
			// tabPage6
			// 
			this.tabPage6.Controls.Add(this.restoreDefMisc);
			this.tabPage6.Controls.Add(this.label23);
			this.tabPage6.Controls.Add(this.label22);
			this.tabPage6.Controls.Add(this.label21);
			this.tabPage6.Controls.Add(this.maxQueueLen);
			this.tabPage6.Controls.Add(this.compBufferSize);
			this.tabPage6.Controls.Add(this.minCompFileSize);
			this.tabPage6.Controls.Add(this.ioBufferSize);
			this.tabPage6.Controls.Add(this.label20);
			this.tabPage6.Controls.Add(this.label19);
			this.tabPage6.Controls.Add(this.label18);
			this.tabPage6.Controls.Add(this.label17);
			this.tabPage6.Location = new System.Drawing.Point(4, 40);
			this.tabPage6.Name = "tabPage6";
			this.tabPage6.Size = new System.Drawing.Size(467, 276);
			this.tabPage6.TabIndex = 5;
			this.tabPage6.Text = "Miscellaneous";
			this.tabPage6.UseVisualStyleBackColor = true;
			// 
			// restoreDefMisc
			// 
			this.restoreDefMisc.Location = new System.Drawing.Point(17, 237);
			this.restoreDefMisc.Name = "restoreDefMisc";
			this.restoreDefMisc.Size = new System.Drawing.Size(98, 23);
			this.restoreDefMisc.TabIndex = 11;
			this.restoreDefMisc.Text = "Restore &Defaults";
			this.restoreDefMisc.UseVisualStyleBackColor = true;
			this.restoreDefMisc.Click += new System.EventHandler(this.restoreDefMisc_Click);
			// 
			// label23
			// 
			this.label23.AutoSize = true;
			this.label23.Location = new System.Drawing.Point(345, 134);
			this.label23.Name = "label23";
			this.label23.Size = new System.Drawing.Size(32, 13);
			this.label23.TabIndex = 8;
			this.label23.Text = "bytes";
			// 
			// label22
			// 
			this.label22.AutoSize = true;
			this.label22.Location = new System.Drawing.Point(344, 94);
			this.label22.Name = "label22";
			this.label22.Size = new System.Drawing.Size(32, 13);
			this.label22.TabIndex = 5;
			this.label22.Text = "bytes";
			// 
			// label21
			// 
			this.label21.AutoSize = true;
			this.label21.Location = new System.Drawing.Point(344, 56);
			this.label21.Name = "label21";
			this.label21.Size = new System.Drawing.Size(32, 13);
			this.label21.TabIndex = 2;
			this.label21.Text = "bytes";
			// 
			// maxQueueLen
			// 
			this.maxQueueLen.Location = new System.Drawing.Point(239, 168);
			this.maxQueueLen.Name = "maxQueueLen";
			this.maxQueueLen.Size = new System.Drawing.Size(100, 20);
			this.maxQueueLen.TabIndex = 10;
			this.maxQueueLen.Text = "1000";
			this.maxQueueLen.TextChanged += new System.EventHandler(this.maxQueueLen_TextChanged);
			// 
			// compBufferSize
			// 
			this.compBufferSize.Location = new System.Drawing.Point(239, 91);
			this.compBufferSize.Name = "compBufferSize";
			this.compBufferSize.Size = new System.Drawing.Size(100, 20);
			this.compBufferSize.TabIndex = 4;
			this.compBufferSize.Text = "8192";
			this.compBufferSize.TextChanged += new System.EventHandler(this.compBufferSize_TextChanged);
			// 
			// minCompFileSize
			// 
			this.minCompFileSize.Location = new System.Drawing.Point(239, 130);
			this.minCompFileSize.Name = "minCompFileSize";
			this.minCompFileSize.Size = new System.Drawing.Size(100, 20);
			this.minCompFileSize.TabIndex = 7;
			this.minCompFileSize.Text = "1";
			this.minCompFileSize.TextChanged += new System.EventHandler(this.minCompFileSize_TextChanged);
			// 
			// ioBufferSize
			// 
			this.ioBufferSize.Location = new System.Drawing.Point(239, 52);
			this.ioBufferSize.Name = "ioBufferSize";
			this.ioBufferSize.Size = new System.Drawing.Size(100, 20);
			this.ioBufferSize.TabIndex = 1;
			this.ioBufferSize.Text = "8192";
			this.ioBufferSize.TextChanged += new System.EventHandler(this.ioBufferSize_TextChanged);
			// 
			// label20
			// 
			this.label20.AutoSize = true;
			this.label20.Location = new System.Drawing.Point(44, 172);
			this.label20.Name = "label20";
			this.label20.Size = new System.Drawing.Size(125, 13);
			this.label20.TabIndex = 9;
			this.label20.Text = "Maximum &Queue Length:";
			// 
			// label19
			// 
			this.label19.AutoSize = true;
			this.label19.Location = new System.Drawing.Point(44, 132);
			this.label19.Name = "label19";
			this.label19.Size = new System.Drawing.Size(174, 13);
			this.label19.TabIndex = 6;
			this.label19.Text = "Minimum &File Size For Compression:";
			// 
			// label18
			// 
			this.label18.AutoSize = true;
			this.label18.Location = new System.Drawing.Point(45, 94);
			this.label18.Name = "label18";
			this.label18.Size = new System.Drawing.Size(124, 13);
			this.label18.TabIndex = 3;
			this.label18.Text = "&Compression Buffer Size:";
			// 
			// label17
			// 
			this.label17.AutoSize = true;
			this.label17.Location = new System.Drawing.Point(45, 54);
			this.label17.Name = "label17";
			this.label17.Size = new System.Drawing.Size(80, 13);
			this.label17.TabIndex = 0;
			this.label17.Text = "&I/O Buffer Size:";
			// 
			// ok
			// 
			this.ok.Location = new System.Drawing.Point(241, 341);
			this.ok.Name = "ok";
			this.ok.Size = new System.Drawing.Size(75, 23);
			this.ok.TabIndex = 1;
			this.ok.Text = "&OK";
			this.ok.UseVisualStyleBackColor = true;
			this.ok.Click += new System.EventHandler(this.ok_Click);
			// 
			// cancel
			// 
			this.cancel.Location = new System.Drawing.Point(326, 341);
			this.cancel.Name = "cancel";
			this.cancel.Size = new System.Drawing.Size(75, 23);
			this.cancel.TabIndex = 2;
			this.cancel.Text = "&Cancel";
			this.cancel.UseVisualStyleBackColor = true;
			this.cancel.Click += new System.EventHandler(this.cancel_Click);
			// 
			// apply
			// 
			this.apply.Enabled = false;
			this.apply.Location = new System.Drawing.Point(410, 341);
			this.apply.Name = "apply";
			this.apply.Size = new System.Drawing.Size(75, 23);
			this.apply.TabIndex = 3;
			this.apply.Text = "&Apply";
			this.apply.UseVisualStyleBackColor = true;
			this.apply.Click += new System.EventHandler(this.apply_Click);
			// 
			// AdvancedSettings
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.AutoSize = true;
			this.ClientSize = new System.Drawing.Size(500, 374);
			this.Controls.Add(this.apply);
			this.Controls.Add(this.cancel);
			this.Controls.Add(this.ok);
			this.Controls.Add(this.tabs);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "AdvancedSettings";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "AdvancedSettings";
			this.tabs.ResumeLayout(false);
			this.tabPage1.ResumeLayout(false);
			this.tabPage1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.extensions)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.exclusions)).EndInit();
			this.tabPage2.ResumeLayout(false);
			this.tabPage2.PerformLayout();
			this.tabPage3.ResumeLayout(false);
			this.tabPage3.PerformLayout();
			this.tabPage4.ResumeLayout(false);
			this.tabPage4.PerformLayout();
			this.panel3.ResumeLayout(false);
			this.panel3.PerformLayout();
			this.panel2.ResumeLayout(false);
			this.panel2.PerformLayout();
			this.panel1.ResumeLayout(false);
			this.panel1.PerformLayout();
			this.tabPage5.ResumeLayout(false);
			this.tabPage5.PerformLayout();
			this.tabPage6.ResumeLayout(false);
			this.tabPage6.PerformLayout();
			this.ResumeLayout(false);

		}

		/// <summary>
		/// The members are in the same order as the tab pages added to tabs, because the
		/// constructor casts a Tab straight to SelectedIndex. NumTabs is only a count (6) and has
		/// no page.
		/// </summary>
		public enum Tab
		{
			BrowserExcl,Rolloff,Cache,CompExcl,CompSchemes,Misc,NumTabs
		}
		/// <summary>
		/// Registry value names under g.rootSubKey. The threshold is stored as text in the form
		/// "85.0".
		/// </summary>
		public string rolloffKey = "CpuRolloffEnabled";
		public string cpuThresholdKey = "CpuRolloffThreshold";
		// metabase key names:
		string cacheDirID = "HcCompressionDirectory";
		string limitCacheSizeID = "HcDoDiskSpaceLimiting";
		string maxDiskSpaceID = "HcMaxDiskSpaceUsage";
		string diskFreeID = "HcFilesDeletedPerDiskFree";
		string noComp10AgentsID = "HcNoCompressionForHttp10";
		string noCompProxiesID = "HcNoCompressionForProxies";
		string noCompRangeReqsID = "HcNoCompressionForRange";
		string priorityID = "HcPriority";
		string ioBufferSizeID = "HcIoBufferSize";
		string compBufferSizeID = "HcCompressionBufferSize";
		string minCompFileSizeID = "HcMinFileSizeForComp";
		string maxQueueLenID = "HcMaxQueueLength";
		// for restoring IIS Filters
		string scriptMapsName = "ScriptMaps";
		/// <summary>
		/// %SystemRoot% in this entry and in restrictionListEntry is replaced with the real system
		/// directory in the constructor, before either is written to the metabase.
		/// </summary>
		string scriptMapsEntry = "*,%SystemRoot%\\system32\\inetsrv\\ZEIsapi.dll,1,All";
		string restrictionListName = "WebSvcExtRestrictionList";
		string restrictionListEntry = "1,%SystemRoot%\\system32\\inetsrv\\ZEIsapi.dll,1,,ZipEnable";
		string extMetabaseKey = "W3SVC";
		/// <summary>
		/// Stays true until the end of the constructor, so the change events raised while controls
		/// are filled in do not enable Apply.
		/// </summary>
		bool applyOverride = true;
		// globals:
		Global g = Global.Instance;
		MetaUtl mu = Global.Instance.metaUtl;
		/// <summary>
		/// Kept lower case because ToggleMetabaseEntry lowercases the path field before it searches
		/// for this name.
		/// </summary>
		string zeDLL = "zeisapi.dll";

		/// <summary>
		/// The order matters. InitializeComponent must create the controls before LoadSettings
		/// fills them. applyOverride is cleared only at the end, so the form opens with Apply
		/// disabled.
		/// </summary>
		public AdvancedSettings(Settings settings,AdvancedSettings.Tab tab)
		{
			InitializeComponent();
			this.settings = settings;
			LoadSettings();
			// The sorters are set after LoadSettings has filled the exclusions list.
			exclusions.ListViewItemSorter = new SortComparer();
			extensions.ListViewItemSorter = new SortComparer();
			tabs.SelectedIndex = (int)tab;
			// compute the path to system directory
			string systemDir = Environment.GetEnvironmentVariable("SystemRoot");
			// If the environment variable is missing, the entries fall back to C:\WINDOWS.
			// Matching existing entries looks only at the DLL name, so entries written with any
			// path are still recognised.
			if(systemDir == null) { // just in case
					systemDir = "C:\\WINDOWS";
			}
			// replace the tag with actual path
			scriptMapsEntry = scriptMapsEntry.Replace("%SystemRoot%",systemDir);
			restrictionListEntry = restrictionListEntry.Replace("%SystemRoot%",systemDir);
			applyOverride = false;
		}

		/// <summary>
		/// Fills the controls in three layers: the browserExcl data from settings, defaults for
		/// every tab except browser exclusions, and then whatever the registry and metabase hold.
		/// </summary>
		private void LoadSettings()
		{
			// The loop below starts at 1 and skips Tab.BrowserExcl, because restoring that tab
			// would reload browserExcl from settings.LoadDefaults and clear enableBrowserExcl.
			browserExcl = settings.GetExclusionDataCopy();
			// Read In Default Settings
			for(int i = 1; i < (int)Tab.NumTabs; ++i)
				RestoreDefaults((Tab)i);
			RegistryKey rk = null;
			try
			{
				// A missing value in the registry key makes GetValue return null, and the ToString
				// call then throws. The catch below reports this, and every later load is skipped,
				// so those controls keep the defaults set above.
				rk = Registry.LocalMachine.OpenSubKey(g.rootSubKey);
				// load exclusions
				enableBrowserExcl.Checked = settings.enableBrowserExcl;
				// load exclusion items
				exclusions.Items.Clear();
				// Only the user agent strings are listed here. Their extension lists are shown
				// when an exclusion is selected.
				foreach(string code in browserExcl.Keys)
					exclusions.Items.Add(new LidorSystems.IntegralUI.Lists.ListViewItem(code));
				// load enabled rolloff
				enableRolloff.Checked = (rk.GetValue(rolloffKey).ToString() == "1");
				// load cpu threshold
				cpuThreshold.Value = (int)float.Parse(rk.GetValue(cpuThresholdKey).ToString(),System.Globalization.CultureInfo.InvariantCulture);
				// load compression schemes				
				string dfKey = settings.compKey + '/' + settings.compKeys[(int)Settings.CompScheme.Deflate];
				// Each metabase path is settings.compKey, a slash, and the sub key name that
				// settings.compKeys holds for that compression scheme.
				string gzKey = settings.compKey + '/' + settings.compKeys[(int)Settings.CompScheme.Gzip];
				string schemeKey = settings.compKey + '/' + settings.compKeys[(int)Settings.CompScheme.Global];
				object obj;
				// A value is applied only when its key exists and the property is non-null.
				// Anything else keeps its default. The threshold above is parsed as a float and
				// truncated, so "85.0" gives 85.
				if(mu.DirectoryExists(dfKey))
					if((obj = mu.GetPropertyValue(dfKey,priorityID)) != null)
						deflatePriority.Value = (int)obj;
				if(mu.DirectoryExists(gzKey))
					if((obj = mu.GetPropertyValue(gzKey,priorityID)) != null)
						gzipPriority.Value = (int)obj;
				// Global scheme properties. HcMaxDiskSpaceUsage is in bytes and is shown in MB
				// with integer division, so 99614720 shows as 95. The HcNoCompression flags are
				// negative, so true checks the Disable button.
				if(mu.DirectoryExists(schemeKey))
				{
					if((obj = mu.GetPropertyValue(schemeKey,cacheDirID)) != null)
						cacheDir.Text = (string)obj;
					if((obj = mu.GetPropertyValue(schemeKey,limitCacheSizeID)) != null)
						limitCacheSize.Checked = (bool)obj;
					if((obj = mu.GetPropertyValue(schemeKey,maxDiskSpaceID)) != null)
						maxDiskSpace.Text = (((int)obj)/1048576).ToString();
					if((obj = mu.GetPropertyValue(schemeKey,diskFreeID)) != null)
						diskFree.Text = obj.ToString();
					if((obj = mu.GetPropertyValue(schemeKey,noComp10AgentsID)) != null)
						enable10Agents.Checked = !(disable10Agents.Checked = (bool)obj);
					if((obj = mu.GetPropertyValue(schemeKey,noCompProxiesID)) != null)
						enableProxies.Checked = !(disableProxies.Checked = (bool)obj);
					if((obj = mu.GetPropertyValue(schemeKey,noCompRangeReqsID)) != null)
						enableRangeReqs.Checked = !(disableRangeReqs.Checked = (bool)obj);
					if((obj = mu.GetPropertyValue(schemeKey,ioBufferSizeID)) != null)
						ioBufferSize.Text = obj.ToString();
					if((obj = mu.GetPropertyValue(schemeKey,compBufferSizeID)) != null)
						compBufferSize.Text = obj.ToString();
					if((obj = mu.GetPropertyValue(schemeKey,minCompFileSizeID)) != null)
						minCompFileSize.Text = obj.ToString();
					if((obj = mu.GetPropertyValue(schemeKey,maxQueueLenID)) != null)
						maxQueueLen.Text = obj.ToString();
				}
			}
			catch(Exception e)
			{
				MessageBox.Show("Error Loading Settings from Registry/IIS Metabase\n\n" + 
					e.Message,"Load Advanced Settings",
					MessageBoxButtons.OK,MessageBoxIcon.Error);
			}
			finally
			{
				// The registry key is closed whether loading succeeded or failed.
				if(rk != null)
					rk.Close();
			}
		}

		/// <summary>
		/// Writes every control to the registry and metabase. It returns false if the exclusions
		/// were rejected or anything threw. On success it disables Apply and sets stale. The
		/// threshold is written as the slider value plus ".0", which LoadSettings parses back.
		/// </summary>
		private bool SaveSettings()
		{
			RegistryKey rk = null;
			try
			{
				// The key is opened writable. A failure here or in any later write is caught
				// below, and Apply stays enabled.
				rk = Registry.LocalMachine.OpenSubKey(g.rootSubKey,true);
				// set user exclusions to preferences:
				settings.enableBrowserExcl = enableBrowserExcl.Checked;
				// If the exclusions are rejected, the method returns before any registry or
				// metabase write, though the finally block still closes the key.
				if(!settings.SaveExclusions(browserExcl))
					return false;
				// set enabled rolloff
				rk.SetValue(rolloffKey,enableRolloff.Checked ? "1" : "0");
				// set cpu threshold
				rk.SetValue(cpuThresholdKey, cpuThreshold.Value.ToString() + ".0");
				// set compression schemes				
				string dfKey = settings.compKey + '/' + settings.compKeys[(int)Settings.CompScheme.Deflate];
				string gzKey = settings.compKey + '/' + settings.compKeys[(int)Settings.CompScheme.Gzip];
				string schemeKey = settings.compKey + '/' + settings.compKeys[(int)Settings.CompScheme.Global];
				mu.SetPropertyValue(schemeKey,cacheDirID,cacheDir.Text);
				mu.SetPropertyValue(schemeKey,limitCacheSizeID,limitCacheSize.Checked);
				// When limiting is off, the disk space and files-deleted values are not written,
				// so the metabase keeps whatever it held before.
				if(limitCacheSize.Checked)
				{
					// Converts megabytes back to bytes. An entry above 2047 does not fit in an
					// int, because 2048 * 1048576 = 2^31, so the checked product throws. That, and
					// non-numeric text in int.Parse, is caught below and reported.
					int maxDiskSpaceBytes = checked(int.Parse(maxDiskSpace.Text)*1048576);
					mu.SetPropertyValue(schemeKey,maxDiskSpaceID,maxDiskSpaceBytes);
					mu.SetPropertyValue(schemeKey,diskFreeID,int.Parse(diskFree.Text));
				}

				// The metabase flags mean "no compression", so the Disable buttons' states are
				// what gets written.
				mu.SetPropertyValue(schemeKey,noComp10AgentsID,disable10Agents.Checked);
				mu.SetPropertyValue(schemeKey,noCompProxiesID,disableProxies.Checked);
				mu.SetPropertyValue(schemeKey,noCompRangeReqsID,disableRangeReqs.Checked);
				mu.SetPropertyValue(dfKey,priorityID,deflatePriority.Value);
				mu.SetPropertyValue(gzKey,priorityID,gzipPriority.Value);

				// These four values are written as the text entered in the boxes.
				mu.SetPropertyValue(schemeKey,ioBufferSizeID,ioBufferSize.Text);
				mu.SetPropertyValue(schemeKey,compBufferSizeID,compBufferSize.Text);
				mu.SetPropertyValue(schemeKey,minCompFileSizeID,minCompFileSize.Text);
				mu.SetPropertyValue(schemeKey,maxQueueLenID,maxQueueLen.Text);
				// apply the filter changes
				ToggleExtension(enableBrowserExcl.Checked || enableRolloff.Checked);
			}
			catch(Exception e)
			{
				MessageBox.Show("Error Saving Settings to Registry/IIS Metabase\n\n" + 
					e.Message,"Save Advanced Settings",
					MessageBoxButtons.OK,MessageBoxIcon.Error);
				return false;
			}
			finally
			{
				if(rk != null)
					rk.Close();
			}
			// reset the "Apply" button
			apply.Enabled = false;
			// Every successful save sets this, so OK will offer a restart even if only the list
			// contents changed.
			stale = true;
			return true;
		}
		
		// tab: browser exclusions methods
		private void enableBrowserExcl_CheckedChanged(object sender, System.EventArgs e)
		{
			// Edit and Remove need a selected item as well as the feature being on. Add only needs
			// the feature on.
			bool enable = enableBrowserExcl.Checked;
			exclusions.Enabled = add.Enabled = extensions.Enabled = addFileExt.Enabled = enable;
			edit.Enabled = remove.Enabled = (exclusions.SelectedItem == null ? false : enable);
			editFileExt.Enabled = removeFileExt.Enabled = (extensions.SelectedItem == null ? false : enable);
			EnableApply();
		}

		/// <summary>
		/// Rebuilds the extension list for the user agent just selected. An empty list shows fixed
		/// help rows with NoSortComparer, so they keep their order, and the list is disabled so the
		/// rows can't be picked.
		/// </summary>
		private void exclusions_AfterSelect(object sender, LidorSystems.IntegralUI.ObjectEventArgs e)
		{
			if(exclusions.SelectedItem != null)
			{
				extensions.SuspendUpdate();
				extensions.Items.Clear();
				string code = exclusions.SelectedItem.Text;
				ArrayList a = (ArrayList)browserExcl[code];
				if(a == null)
					return;
				extensions.Enabled = (a.Count != 0);
				if(a.Count == 0)
				{
					extensions.ListViewItemSorter = new NoSortComparer();
					foreach(string f in new string[] { "No Extensions.", "", "Click \"Add\"", "to specify", "extensions", "to exclude."})
						extensions.Items.Add(new LidorSystems.IntegralUI.Lists.ListViewItem(f));
				}
				else
				{
					extensions.ListViewItemSorter = new SortComparer();
					foreach(string f in a)
						extensions.Items.Add(new LidorSystems.IntegralUI.Lists.ListViewItem(f));
				}
				extensions.ResumeUpdate();
				// A new exclusion is selected but no extension is selected yet, so only the
				// exclusion-level buttons become active.
				edit.Enabled = remove.Enabled = true;
				editFileExt.Enabled = removeFileExt.Enabled = false;
			}
		}

		private void add_Click(object sender, System.EventArgs e)
		{
			// The dialog is given the shared browserExcl table. This handler only adds the
			// returned string to the list and selects it.
			AddSearchString asr = new AddSearchString(browserExcl,"");
			if(asr.ShowDialog() == DialogResult.OK)
			{
				Add(exclusions,asr.GetExclusion());
				EnableApply();
			}
		}

		private void edit_Click(object sender, System.EventArgs e)
		{
			// The current text is passed in so the dialog can start from it. Edit then renames the
			// list item and re-sorts.
			AddSearchString asr = new AddSearchString(browserExcl,exclusions.SelectedItem.Text);
			if(asr.ShowDialog() == DialogResult.OK)
			{
				Edit(exclusions,asr.GetExclusion());
				EnableApply();
			}
		}

		private void exclusions_DoubleClick(object sender, System.EventArgs e)
		{
			if(exclusions.SelectedItem != null)
				edit_Click(null,null);
		}

		private void remove_Click(object sender, System.EventArgs e)
		{
			// The key is removed from the table as well as from the list, so a later save drops
			// it.
			browserExcl.Remove(exclusions.SelectedItem.Text);
			exclusions.Items.RemoveAt(exclusions.SelectedItem.Index);
			edit.Enabled = remove.Enabled = false;
			EnableApply();
		}

		private void extensions_AfterSelect(object sender, LidorSystems.IntegralUI.ObjectEventArgs e)
		{
			editFileExt.Enabled = removeFileExt.Enabled = extensions.SelectedItem != null;
		}

		private void addFileExt_Click(object sender, System.EventArgs e)
		{
			// The extension dialog receives the ArrayList of the selected user agent from
			// browserExcl, not a separate list.
			AddFileExtension afe = new AddFileExtension((ArrayList)browserExcl[exclusions.SelectedItem.Text],"");
			if(afe.ShowDialog() == DialogResult.OK)
			{
				Add(extensions,afe.GetExtension());
				EnableApply();
			}
		}

		private void editFileExt_Click(object sender, System.EventArgs e)
		{
			AddFileExtension afe = new AddFileExtension((ArrayList)browserExcl[exclusions.SelectedItem.Text],extensions.SelectedItem.Text);
			if(afe.ShowDialog() == DialogResult.OK)
			{
				Edit(extensions,afe.GetExtension());
				EnableApply();
			}
		}

		private void extensions_DoubleClick(object sender, System.EventArgs e)
		{
			if(extensions.SelectedItem != null)
				editFileExt_Click(null,null);
		}

		private void removeFileExt_Click(object sender, System.EventArgs e)
		{
			// Removes the string from the selected agent's ArrayList in browserExcl. When the last
			// extension goes, the same help rows and disabled state as in exclusions_AfterSelect
			// return.
			ArrayList a = (ArrayList)browserExcl[exclusions.SelectedItem.Text];
			a.Remove(extensions.SelectedItem.Text);
			extensions.SuspendUpdate();
			extensions.Items.RemoveAt(extensions.SelectedItem.Index);
			if(extensions.Items.Count == 0)
			{
				extensions.ListViewItemSorter = new NoSortComparer();
				foreach(string f in new string[] { "No Extensions.", "", "Click \"Add\"", "to specify", "extensions", "to exclude."})
					extensions.Items.Add(new LidorSystems.IntegralUI.Lists.ListViewItem(f));
				extensions.Enabled = false;
			}
			extensions.ResumeUpdate();
			editFileExt.Enabled = removeFileExt.Enabled = false;
			EnableApply();
		}

		private void restoreDefBrowserExcl_Click(object sender, System.EventArgs e)
		{
			// Restoring this tab also clears enableBrowserExcl and empties the extension list.
			RestoreDefaults(Tab.BrowserExcl);
		}

		// end tab: browser exclusions methods

		// tab: cpu rolloff methods
		private void enableRolloff_CheckedChanged(object sender, System.EventArgs e)
		{
			cpuThreshold.Enabled = cpuThresholdLabel.Enabled = enableRolloff.Checked;
			// The enabled colours match the ones InitializeComponent gives the slider, with the
			// tracker at (24, 130, 198). Gray marks the slider as disabled.
			cpuThreshold.TickColor = cpuThreshold.ForeColor = enableRolloff.Checked ? 
				Color.Black : Color.Gray;
			cpuThreshold.TrackerColor = enableRolloff.Checked ? 
				Color.FromArgb(24, 130, 198) : Color.Gray;
			EnableApply();
		}

		private void cpuThreshold_ValueChanged(object sender, decimal value)
		{
			EnableApply();
		}

		private void restoreDefRolloff_Click(object sender, System.EventArgs e)
		{
			RestoreDefaults(Tab.Rolloff);
		}
		// end: tab cpu rolloff methods

		// tab: cache settings methods
		private void browse_Click(object sender, System.EventArgs e)
		{
			// Choosing a folder replaces the path with an absolute one. Cancelling leaves the text
			// and Apply unchanged.
			FolderBrowserDialog fbd = new FolderBrowserDialog();
			fbd.Description = "Select A Cache Folder";
			if(fbd.ShowDialog() == DialogResult.OK)
			{
				cacheDir.Text = fbd.SelectedPath;
				EnableApply();
			}
		}

		private void limitCacheSize_CheckedChanged(object sender, System.EventArgs e)
		{
			// Both size fields and their labels follow the checkbox. When it is off, SaveSettings
			// does not write their values.
			maxDiskSpace.Enabled = maxDiskSpaceL1.Enabled = maxDiskSpaceL2.Enabled = 
				diskFree.Enabled = diskFreeLabel.Enabled = limitCacheSize.Checked;
			EnableApply();
		}

		private void maxDiskSpace_TextChanged(object sender, System.EventArgs e)
		{
			EnableApply();
		}

		private void diskFree_TextChanged(object sender, System.EventArgs e)
		{
			EnableApply();
		}

		private void restoreDefCache_Click(object sender, System.EventArgs e)
		{
			RestoreDefaults(Tab.Cache);
		}
		// end tab: cache settings methods

		// tab: compression exclusion methods
		private void enable10Agents_CheckedChanged(object sender, System.EventArgs e)
		{
			EnableApply();
		}

		private void enableProxies_CheckedChanged(object sender, System.EventArgs e)
		{
			EnableApply();
		}

		private void enableRangeReqs_CheckedChanged(object sender, System.EventArgs e)
		{
			EnableApply();
		}

		private void restoreDefCompExcl_Click(object sender, System.EventArgs e)
		{
			RestoreDefaults(Tab.CompExcl);
		}
		// end tab: compression exclusions methods

		// tab: compression schemes methods
		private void gzipPriority_ValueChanged(object sender, decimal value)
		{
			EnableApply();
		}

		private void deflatePriority_ValueChanged(object sender, decimal value)
		{
			EnableApply();
		}

		private void restoreDefCompSchemes_Click(object sender, System.EventArgs e)
		{
			RestoreDefaults(Tab.CompSchemes);
		}
		// end tab: compression schemes

		// tab: miscellaneous methods
		private void ioBufferSize_TextChanged(object sender, System.EventArgs e)
		{
			EnableApply();
		}

		private void compBufferSize_TextChanged(object sender, System.EventArgs e)
		{
			EnableApply();
		}

		private void minCompFileSize_TextChanged(object sender, System.EventArgs e)
		{
			EnableApply();
		}

		private void maxQueueLen_TextChanged(object sender, System.EventArgs e)
		{
			EnableApply();
		}

		private void restoreDefMisc_Click(object sender, System.EventArgs e)
		{
			RestoreDefaults(Tab.Misc);
		}
		// end tab: miscellaneous methods


		// Ok/Cancel/Apply Button Methods
		private void ok_Click(object sender, System.EventArgs e)
		{
			// Saves only if there are pending changes. If the save fails, the dialog closes
			// without offering a restart.
			if(apply.Enabled)
				if(!SaveSettings())
				{
					Close();
					return;
				}
			// give the user to restart IIS:
			if(stale && MessageBox.Show("Some properties have been changed that require an IIS restart.\n\nWould you like to restart IIS?",
				"Restart IIS?",MessageBoxButtons.YesNo,MessageBoxIcon.Question) == DialogResult.Yes)
			{
				RestartIIS rs = new RestartIIS();
				rs.ShowDialog();
			}
			Close();
		}

		private void cancel_Click(object sender, System.EventArgs e)
		{
			// Closes without writing. Anything saved earlier with Apply stays saved.
			Close();
		}

		private void apply_Click(object sender, System.EventArgs e)
		{
			// The returned result is ignored. On failure SaveSettings has already shown an error
			// and left Apply enabled.
			SaveSettings();
		}

		// helper methods:
		private void Add(LidorSystems.IntegralUI.Lists.ListView listView,string str)
		{
			// Adds str to the list, then searches for it, because the sorter can place it
			// anywhere. The found row is selected, focused and scrolled into view.
			listView.SuspendUpdate();
			// The placeholder is recognised by its first row, "No Extensions.". It is cleared,
			// and sorting is back on, before the first real extension is added.
			if((listView == extensions) && (extensions.Items.Count > 0) && 
				(extensions.Items[0].Text.CompareTo("No Extensions.") == 0))
			{
				listView.Items.Clear();
				listView.ListViewItemSorter = new SortComparer();
				listView.Enabled = true;
			}
			listView.Items.Add(new LidorSystems.IntegralUI.Lists.ListViewItem(str));
			// search for completion:
			int i;
			for(i = 0; i < listView.Items.Count; ++i)
				if(listView.Items[i].Text.CompareTo(str) == 0)
					break;
			// "i" will only equal "listView.Items.Count" if the name isn't found
			// the name should be found, nonetheless, the check is here
			if(i != listView.Items.Count)
			{
				listView.SelectedItem = listView.Items[i];
				listView.FocusedItem = listView.Items[i];
				listView.SelectedItem.EnsureVisible();
				listView.ResumeUpdate();
			}
		}

		/// <summary>
		/// Renames the selected row in place and re-sorts, so the renamed row may move.
		/// </summary>
		private void Edit(LidorSystems.IntegralUI.Lists.ListView listView,string str)
		{
			listView.SuspendUpdate();
			listView.SelectedItem.Text = str;
			listView.Sort();
			listView.ResumeUpdate();
		}

		/// <summary>
		/// Applies one add or remove to the restriction list and ScriptMaps at the W3SVC level,
		/// then to each site's root listed in mu.webInfo. SaveSettings passes true when browser
		/// exclusions or CPU roll-off is enabled.
		/// </summary>
		private void ToggleExtension(bool add)
		{
			DirectoryEntry de = mu.GetDirectoryEntry(extMetabaseKey);
			ToggleMetabaseEntry(add,de,restrictionListName,restrictionListEntry);
			ToggleMetabaseEntry(add,de,scriptMapsName,scriptMapsEntry);
			foreach(WebEntry w in mu.webInfo)
				ToggleScriptMaps(add,mu.GetDirectoryEntry(extMetabaseKey + '/' + w.name + "/root"));
		}
		/// <summary>
		/// Reads a multi-string property and finds entries whose second comma field contains
		/// zeisapi.dll, ignoring case. To add, it appends metabaseEntry only if no match exists. To
		/// remove, it writes back every entry except the matches. If nothing changes, or the
		/// property is null, nothing is written.
		/// </summary>
		private void ToggleMetabaseEntry(bool add,DirectoryEntry entry,string name,string metabaseEntry)
		{
			object obj;
			if((obj = mu.GetPropertyValue(entry,name)) != null)
			{
				// value should not be null
				bool foundEntry = false;
				// use dynamic string array in case the number of 'thisFilter' entries is 0
				ArrayList filters = new ArrayList();
				foreach(string thisFilter in (object[])obj)
				{
					string[] split = thisFilter.Split(',');
					if(split.Length > 1 && (split[1].ToLower().IndexOf(zeDLL) != -1))
					{
						foundEntry = true;
						// When adding, the first match is enough. The loop stops, and because
						// foundEntry is true the partly copied list is never written.
						if(add)
							break;
						continue;
					}
					filters.Add(thisFilter);
				}
				if(add && !foundEntry)
					filters.Add(metabaseEntry);
				if((add && !foundEntry) || (!add && foundEntry))
					mu.SetPropertyValue(entry,name,filters.ToArray());
			}
		}
		/// <summary>
		/// Only a site whose ScriptMaps is set locally, not inherited, is edited. A null result
		/// from IsPropertyInherited also leaves the site untouched.
		/// </summary>
		private void ToggleScriptMaps(bool add,DirectoryEntry entry)
		{
			object obj;
			if((obj = mu.IsPropertyInherited(entry,scriptMapsName)) != null && !(bool)obj)
				ToggleMetabaseEntry(add,entry,scriptMapsName,scriptMapsEntry);
		}
		/// <summary>
		/// Resets one tab's controls to fixed values and enables Apply unless applyOverride is set.
		/// For Cache, only the directory and the limit checkbox are reset, and the size boxes keep
		/// their text.
		/// </summary>
		public void RestoreDefaults(Tab tab)
		{
			if(tab == Tab.BrowserExcl)
			{
				settings.LoadDefaults(browserExcl);
				enableBrowserExcl.Checked = false;
				exclusions.SuspendUpdate();
				exclusions.Items.Clear();
				foreach(string code in browserExcl.Keys)
					exclusions.Items.Add(new LidorSystems.IntegralUI.Lists.ListViewItem(code));
				exclusions.ResumeUpdate();
				extensions.SuspendUpdate();
				extensions.Items.Clear();
				extensions.ResumeUpdate();
			}
			else if(tab == Tab.Rolloff)
			{
				enableRolloff.Checked = false;
				cpuThreshold.Value = 85;
			}
			else if(tab == Tab.Cache)
			{
				cacheDir.Text = "%Windir%\\IIS Temporary Compressed Files";
				limitCacheSize.Checked = false;
			}
			else if(tab == Tab.CompExcl)
			{
				// The assignment inside the parentheses sets the Enable button, and the outer one
				// sets Disable to its opposite. For example, range requests become Enable checked
				// and Disable unchecked.
				disable10Agents.Checked = !(enable10Agents.Checked = false);
				disableProxies.Checked = !(enableProxies.Checked = false);
				disableRangeReqs.Checked = !(enableRangeReqs.Checked = true);
			}
			else if(tab == Tab.CompSchemes)
			{
				gzipPriority.Value = 2;
				deflatePriority.Value = 1;
			}
			else if(tab == Tab.Misc)
			{
				ioBufferSize.Text = "8192";
				compBufferSize.Text = "8192";
				minCompFileSize.Text = "1";
				maxQueueLen.Text = "1000";
			}
			EnableApply();
		}
	
		/// <summary>
		/// This is the single way Apply is enabled. It does nothing while applyOverride is true,
		/// which is only during construction.
		/// </summary>
		public void EnableApply()
		{
			if(!applyOverride)
				apply.Enabled = true;
		}
	}
}
