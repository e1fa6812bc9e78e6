using System;
using System.Windows.Forms;

namespace ZipEnable
{
	/// <summary>
	/// A small modal dialog with one text box, OK and Cancel, for a new or an edited entry of a
	/// collection. OK with an empty text, or with one the collection already holds other than the
	/// entry edited, is refused with a message and the dialog stays open; otherwise Store takes the
	/// text into the collection and the dialog closes.
	/// </summary>
	public abstract class EntryDialog : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label;
		private System.Windows.Forms.TextBox entry;
		private System.Windows.Forms.Button ok;
		private System.Windows.Forms.Button cancel;
		/// <summary>
		/// The entry edited, or "" for a new one.
		/// </summary>
		protected string original;

		private void InitializeComponent()
		{
			this.label = new System.Windows.Forms.Label();
			this.entry = new System.Windows.Forms.TextBox();
			this.ok = new System.Windows.Forms.Button();
			this.cancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// label
			// 
			this.label.AutoSize = true;
			this.label.Location = new System.Drawing.Point(12, 15);
			this.label.Name = "label";
			this.label.Size = new System.Drawing.Size(99, 13);
			this.label.TabIndex = 0;
			// 
			// entry
			// 
			this.entry.Location = new System.Drawing.Point(15, 35);
			this.entry.Name = "entry";
			this.entry.Size = new System.Drawing.Size(257, 20);
			this.entry.TabIndex = 1;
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
			// EntryDialog
			// 
			this.AcceptButton = this.ok;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.cancel;
			this.ClientSize = new System.Drawing.Size(284, 105);
			this.Controls.Add(this.label);
			this.Controls.Add(this.entry);
			this.Controls.Add(this.ok);
			this.Controls.Add(this.cancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "EntryDialog";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		/// <summary>
		/// The caption names what is entered, as in "User Agent String"; the label repeats it.
		/// </summary>
		protected EntryDialog(string caption, string original)
		{
			InitializeComponent();
			Text = caption;
			label.Text = "&" + caption + ":";
			this.original = original;
			entry.Text = original;
		}

		protected string Entered
		{
			get { return entry.Text; }
		}

		protected abstract bool Holds(string text);

		protected abstract void Store(string text);

		private void ok_Click(object sender, System.EventArgs e)
		{
			string text = entry.Text;
			if(text == "" || (text != original && Holds(text)))
			{
				MessageBox.Show(text == "" ? "Please enter a " + Text.ToLower() + "." : "\"" + text + "\" is already in the list.",
					Text,MessageBoxButtons.OK,MessageBoxIcon.Error);
				return;
			}
			Store(text);
			DialogResult = DialogResult.OK;
		}
	}
}
