/*
 * The wizard's last page: Back and Finish each write their choice into the shared Settings
 * object's dir field before closing the form, so the choice can still be read after the form is
 * gone.
 */
using System;
using System.Windows.Forms;

namespace ZipEnableWizard
{
	/// <summary>
	/// The last page, shown once the settings have been saved.
	/// </summary>
	public class Finished : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label text;
		private System.Windows.Forms.Button back;
		private System.Windows.Forms.Button finish;
		private Settings s;

		private void InitializeComponent()
		{
			this.text = new System.Windows.Forms.Label();
			this.back = new System.Windows.Forms.Button();
			this.finish = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// text
			// 
			this.text.Location = new System.Drawing.Point(12, 12);
			this.text.Name = "text";
			this.text.Size = new System.Drawing.Size(356, 150);
			this.text.TabIndex = 0;
			this.text.Text = "The compression settings have been saved to the IIS metabase.\n\nIIS uses them once it has been restarted.\n\nClick Finish to close the wizard.";
			// 
			// back
			// 
			this.back.Location = new System.Drawing.Point(212, 295);
			this.back.Name = "back";
			this.back.Size = new System.Drawing.Size(75, 23);
			this.back.TabIndex = 1;
			this.back.Text = "< &Back";
			this.back.UseVisualStyleBackColor = true;
			this.back.Click += new System.EventHandler(this.back_Click);
			// 
			// finish
			// 
			this.finish.Location = new System.Drawing.Point(293, 295);
			this.finish.Name = "finish";
			this.finish.Size = new System.Drawing.Size(75, 23);
			this.finish.TabIndex = 2;
			this.finish.Text = "&Finish";
			this.finish.UseVisualStyleBackColor = true;
			this.finish.Click += new System.EventHandler(this.finish_Click);
			// 
			// Finished
			// 
			this.AcceptButton = this.finish;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(380, 330);
			this.ControlBox = false;
			this.Controls.Add(this.text);
			this.Controls.Add(this.back);
			this.Controls.Add(this.finish);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "Finished";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "ZipEnable Configuration Wizard";
			this.ResumeLayout(false);
		}

		public Finished(Settings s)
		{
			InitializeComponent();
			// The click handlers report the user's choice through this shared object.
			this.s = s;
		}

		private void back_Click(object sender, System.EventArgs e)
		{
			s.dir = Direction.Back;
			Close();
		}

		private void finish_Click(object sender, System.EventArgs e)
		{
			s.dir = Direction.Finish;
			Close();
		}
	}
}
