using System;
using System.Collections;
using System.Windows.Forms;

namespace ZipEnable
{
	/// <summary>
	/// Asks for a user-agent pattern, new or edited. On OK a new pattern enters the table with no
	/// extensions, and an edited one takes its extensions to the new text.
	/// </summary>
	public class AddSearchString : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label;
		private System.Windows.Forms.TextBox exclusion;
		private System.Windows.Forms.Button ok;
		private System.Windows.Forms.Button cancel;
		private Hashtable browserExcl;
		private string code;

		private void InitializeComponent()
		{
			this.label = new System.Windows.Forms.Label();
			this.exclusion = new System.Windows.Forms.TextBox();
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
			this.label.Text = "&User Agent String:";
			// 
			// exclusion
			// 
			this.exclusion.Location = new System.Drawing.Point(15, 35);
			this.exclusion.Name = "exclusion";
			this.exclusion.Size = new System.Drawing.Size(257, 20);
			this.exclusion.TabIndex = 1;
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
			// AddSearchString
			// 
			this.AcceptButton = this.ok;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.cancel;
			this.ClientSize = new System.Drawing.Size(284, 105);
			this.Controls.Add(this.label);
			this.Controls.Add(this.exclusion);
			this.Controls.Add(this.ok);
			this.Controls.Add(this.cancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "AddSearchString";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "User Agent String";
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		/// <summary>
		/// An empty code adds a pattern; any other edits that one.
		/// </summary>
		public AddSearchString(Hashtable browserExcl, string code)
		{
			InitializeComponent();
			this.browserExcl = browserExcl;
			this.code = code;
			exclusion.Text = code;
		}

		public string GetExclusion()
		{
			return exclusion.Text;
		}

		private void ok_Click(object sender, System.EventArgs e)
		{
			string text = exclusion.Text;
			// The dialog stays open on an empty text or on one that another row already holds.
			if(text == "" || (text != code && browserExcl.ContainsKey(text)))
			{
				MessageBox.Show(text == "" ? "Please enter a user agent string." : "\"" + text + "\" is already in the list.",
					"User Agent String",MessageBoxButtons.OK,MessageBoxIcon.Error);
				return;
			}
			if(code == "")
				browserExcl[text] = new ArrayList();
			else if(text != code)
			{
				browserExcl[text] = browserExcl[code];
				browserExcl.Remove(code);
			}
			DialogResult = DialogResult.OK;
		}
	}
}
