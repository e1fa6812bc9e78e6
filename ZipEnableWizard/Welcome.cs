/*
 * The wizard's first page: Next and Cancel each write their choice into the shared Settings
 * object's dir field before closing the form, so the choice can still be read after the form is
 * gone.
 */
using System;
using System.Windows.Forms;

namespace ZipEnableWizard
{
	/// <summary>
	/// The first page: says what the wizard will do.
	/// </summary>
	public class Welcome : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label text;
		private System.Windows.Forms.Button next;
		private System.Windows.Forms.Button cancel;
		private Settings s;

		private void InitializeComponent()
		{
			this.text = new System.Windows.Forms.Label();
			this.next = new System.Windows.Forms.Button();
			this.cancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// text
			// 
			this.text.Location = new System.Drawing.Point(12, 12);
			this.text.Name = "text";
			this.text.Size = new System.Drawing.Size(356, 150);
			this.text.TabIndex = 0;
			this.text.Text = "Welcome to the ZipEnable Configuration Wizard.\n\nThis wizard sets up HTTP compression on this IIS web server: whether static files and dynamic content are compressed, at which level, which file extensions, and for which web sites.\n\nWhen you reach the last page, the settings are saved to the IIS metabase.\n\nClick Next to continue.";
			// 
			// next
			// 
			this.next.Location = new System.Drawing.Point(212, 295);
			this.next.Name = "next";
			this.next.Size = new System.Drawing.Size(75, 23);
			this.next.TabIndex = 1;
			this.next.Text = "&Next >";
			this.next.UseVisualStyleBackColor = true;
			this.next.Click += new System.EventHandler(this.next_Click);
			// 
			// cancel
			// 
			this.cancel.Location = new System.Drawing.Point(293, 295);
			this.cancel.Name = "cancel";
			this.cancel.Size = new System.Drawing.Size(75, 23);
			this.cancel.TabIndex = 2;
			this.cancel.Text = "Cancel";
			this.cancel.UseVisualStyleBackColor = true;
			this.cancel.Click += new System.EventHandler(this.cancel_Click);
			// 
			// Welcome
			// 
			this.AcceptButton = this.next;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(380, 330);
			this.ControlBox = false;
			this.Controls.Add(this.text);
			this.Controls.Add(this.next);
			this.Controls.Add(this.cancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "Welcome";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "ZipEnable Configuration Wizard";
			this.ResumeLayout(false);
		}

		public Welcome(Settings s)
		{
			InitializeComponent();
			// The click handlers report the user's choice through this shared object.
			this.s = s;
		}

		private void next_Click(object sender, System.EventArgs e)
		{
			s.dir = Direction.Next;
			Close();
		}

		private void cancel_Click(object sender, System.EventArgs e)
		{
			s.dir = Direction.Cancel;
			Close();
		}
	}
}
