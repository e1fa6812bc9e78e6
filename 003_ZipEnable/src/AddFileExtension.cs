using System;
using System.Collections;
using System.Windows.Forms;

namespace ZipEnable
{
	/// <summary>
	/// Asks for a file extension of a user-agent pattern, new or edited. On OK a new extension is
	/// added to the pattern's list, and an edited one is replaced in it.
	/// </summary>
	public class AddFileExtension : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label;
		private System.Windows.Forms.TextBox extension;
		private System.Windows.Forms.Button ok;
		private System.Windows.Forms.Button cancel;
		private ArrayList extensions;
		private string ext;

		private void InitializeComponent()
		{
			this.label = new System.Windows.Forms.Label();
			this.extension = new System.Windows.Forms.TextBox();
			this.ok = new System.Windows.Forms.Button();
			this.cancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// label
			// 
			this.label.AutoSize = true;
			this.label.Location = new System.Drawing.Point(12, 15);
			this.label.Name = "label";
			this.label.Size = new System.Drawing.Size(75, 13);
			this.label.TabIndex = 0;
			this.label.Text = "&File Extension:";
			// 
			// extension
			// 
			this.extension.Location = new System.Drawing.Point(15, 35);
			this.extension.Name = "extension";
			this.extension.Size = new System.Drawing.Size(257, 20);
			this.extension.TabIndex = 1;
			// 
			// ok
			// 
			this.ok.Location = new System.Drawing.Point(116, 70);
			this.ok.Name = "ok";
			this.ok.Size = new System.Drawing.Size(75, 23);
			this.ok.TabIndex = 2;
			this.ok.Text = "OK";
			this.ok.UseVisualStyleBackColor = true;
			this.ok.Click += new System.EventHandler(this.ok_Click);
			// 
			// cancel
			// 
			this.cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancel.Location = new System.Drawing.Point(197, 70);
			this.cancel.Name = "cancel";
			this.cancel.Size = new System.Drawing.Size(75, 23);
			this.cancel.TabIndex = 3;
			this.cancel.Text = "Cancel";
			this.cancel.UseVisualStyleBackColor = true;
			// 
			// AddFileExtension
			// 
			this.AcceptButton = this.ok;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.cancel;
			this.ClientSize = new System.Drawing.Size(284, 105);
			this.Controls.Add(this.label);
			this.Controls.Add(this.extension);
			this.Controls.Add(this.ok);
			this.Controls.Add(this.cancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "AddFileExtension";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "File Extension";
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		/// <summary>
		/// An empty ext adds an extension; any other edits that one.
		/// </summary>
		public AddFileExtension(ArrayList extensions, string ext)
		{
			InitializeComponent();
			this.extensions = extensions;
			this.ext = ext;
			extension.Text = ext;
		}

		public string GetExtension()
		{
			return extension.Text;
		}

		private void ok_Click(object sender, System.EventArgs e)
		{
			string text = extension.Text;
			// The dialog stays open on an empty text or on one that another row already holds.
			if(text == "" || (text != ext && extensions.Contains(text)))
			{
				MessageBox.Show(text == "" ? "Please enter a file extension." : "\"" + text + "\" is already in the list.",
					"File Extension",MessageBoxButtons.OK,MessageBoxIcon.Error);
				return;
			}
			if(ext == "")
				extensions.Add(text);
			else
				extensions[extensions.IndexOf(ext)] = text;
			DialogResult = DialogResult.OK;
		}
	}
}
