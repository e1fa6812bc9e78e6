/*
 * Shows a small progress dialog that, once visible, restarts IIS on a worker thread: it stops the
 * IISAdmin service, waits until it is stopped, then starts W3SVC and waits until it runs. The
 * worker reaches the form only through a static reference. It sends every progress, status, close
 * or error update to the UI thread with BeginInvoke. On success the dialog closes after half a
 * second; on any exception it shows the message and then closes.
 */
using System;
using System.Threading;
using System.Drawing;
using System.Windows.Forms;
using System.ServiceProcess;

namespace Melvevio.IIS
{
	public class RestartIIS : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label status;
		private System.Windows.Forms.ProgressBar progress;
		
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Set just before the worker thread starts, and read by the static helpers, so only the
		/// most recently shown dialog receives updates.
		/// </summary>
		private static RestartIIS dlg;

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RestartIIS));
			this.status = new System.Windows.Forms.Label();
			this.progress = new System.Windows.Forms.ProgressBar();
			this.SuspendLayout();
			// 
			// status
			// 
			this.status.AutoSize = true;
			this.status.Location = new System.Drawing.Point(13, 20);
			this.status.Name = "status";
			this.status.Size = new System.Drawing.Size(74, 13);
			this.status.TabIndex = 0;
			this.status.Text = "Stopping IIS...";
			// 
			// progress
			// 
			this.progress.Location = new System.Drawing.Point(15, 51);
			this.progress.Name = "progress";
			this.progress.Size = new System.Drawing.Size(194, 23);
			this.progress.TabIndex = 1;
			// 
			// RestartIIS
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(222, 90);
			this.ControlBox = false;
			this.Controls.Add(this.progress);
			this.Controls.Add(this.status);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "RestartIIS";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Restart IIS";
			this.VisibleChanged += new System.EventHandler(this.RestartIIS_VisibleChanged);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		private delegate void SetProgressCallback(int value);
		private delegate void SetStatusCallback(string status);
		private delegate void CloseCallback();

		/// <summary>
		/// Constructor.
		/// </summary>
		public RestartIIS()
		{
			InitializeComponent();
		}

		private void SetProgressInt(int value)
		{
			progress.Value =  value;
		}

		private void GetProgressInt(ref int value)
		{
			 value = progress.Value;
		}

		private void SetStatusInt( string text)
		{
			 status.Text = text;
		}

		private static void SetProgress(int value)
		{
			// BeginInvoke queues the call without blocking the worker, because controls may only
			// be changed on the thread that created them.
			dlg.BeginInvoke( new SetProgressCallback( dlg.SetProgressInt), new Object[] {value});
		}

		private static void SetStatus( string text)
		{
			dlg.BeginInvoke( new SetStatusCallback( dlg.SetStatusInt), new Object[] {text});
		}

		private static void CloseDlg()
		{
			dlg.BeginInvoke( new CloseCallback( dlg.Close));
		}

		public static void ThreadProc()
		{
			try
			{
				SetProgress( 10);

				System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
				ServiceController sc = new ServiceController("IISAdmin");
				SetProgress( 20);
				// If the service cannot stop, for example because it is already stopped, Stop is
				// skipped and the wait below still applies.
				if (sc.CanStop) 
				{
				   sc.Stop(); 
				}
				SetProgress( 40);
				// This call has no timeout, so the worker blocks until the service reports
				// Stopped.
				sc.WaitForStatus(ServiceControllerStatus.Stopped);
				SetProgress( 50);

				ServiceController sc2 = new ServiceController("W3SVC");
				SetStatus("Starting IIS...");
				sc2.Start();
				SetProgress( 60);
				sc2.WaitForStatus(ServiceControllerStatus.Running);
				SetProgress( 100);
				// This pause lets the full bar stay visible before the dialog closes.
				Thread.Sleep( 500);
				CloseDlg();
			}
			catch (Exception e)
			{
				// A failed stop or start is reported on the UI thread, which then closes the dialog.
				dlg.BeginInvoke( new SetStatusCallback( dlg.ReportErrorInt), new Object[] {e.Message});
			}
		}

		private void ReportErrorInt( string text)
		{
			MessageBox.Show(this, "Error restarting IIS\n\n" + text, "Restart IIS", MessageBoxButtons.OK, MessageBoxIcon.Error);
			// The form has no control box, so this call and CloseDlg are the only ways the dialog
			// closes.
			Close();
		}

		private void RestartIIS_VisibleChanged(object sender, System.EventArgs e)
		{
			// VisibleChanged also fires when the form hides, so the restart starts only when the
			// form becomes visible.
			if( this.Visible)
			{
				RestartIIS.dlg = this;
				Thread thread = new Thread(new ThreadStart(ThreadProc));
				thread.Start();
			}
		}
	}
}
