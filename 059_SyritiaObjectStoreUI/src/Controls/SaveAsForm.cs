/*
 * Runs a save handler that takes a file name on a background thread while a tiny borderless form
 * stays open. Loading the form starts the thread. The thread calls the handler and records OK on
 * success, or Abort plus the caught exception on failure. It then closes the form on the UI thread
 * with that result, so callers read DialogResult and Exception once the form has closed.
 */
using System;
using System.Threading;
using System.Windows.Forms;

namespace Syritia.ObjectStoreUI.Controls
{
	#region Class SaveAsForm
	/// <summary>
	///		Dummy form to show cursor.
	/// </summary>
	[System.Reflection.Obfuscation(
		Exclude=true,
		ApplyToMembers=false)]
	internal class SaveAsForm : Form
	{
		#region Private/Internal fields
		private readonly Action<string> handler;
		private readonly string fileName;
		private Exception exception;
		private Thread saveAsThread;
		#endregion Private/Internal fields

		#region Properties
		public Exception Exception
		{
			get	{ return this.exception; }
		}
		#endregion Properties

		#region Methods
		/// <summary>
		///		Initializes a new instance of the <see cref="SaveAsForm"/> class.
		/// </summary>
		public SaveAsForm(Action<string> handler, string fileName)
		{
			if (handler == null)
			{
				throw new ArgumentNullException("handler");
			}
			this.handler = handler;
			this.fileName = fileName;
			InitializeComponent();
		}

		private void SaveAs()
		{
			var result = DialogResult.Abort;

			try
			{
				this.handler(fileName);

				result = DialogResult.OK;
			}
			catch (Exception e)
			{
				// Kept for the caller, because the exception cannot reach it from the worker
				// thread.
				this.exception = e;
				result = DialogResult.Abort;
			}
			finally
			{
				// The finally block closes the form whether or not the handler threw. From the
				// worker thread, Close must be marshalled to the UI thread through Invoke.
				if (InvokeRequired)
				{
					Invoke( new Action<DialogResult>(Close), result);
				}
				else
				{
					this.Close(result);
				}
			}
		}

		private void Close(DialogResult result)
		{
			// Set before Close so the outcome is already recorded when the form closes.
			DialogResult = result;
			Close();
		}

		private void SaveAsForm_Load(object sender, EventArgs e)
		{
			this.saveAsThread = new Thread(SaveAs);
			this.saveAsThread.Name = "Save Solution As";
			// The worker copies the UI thread's cultures so the handler formats text the same way.
			this.saveAsThread.CurrentCulture = Thread.CurrentThread.CurrentCulture;
			this.saveAsThread.CurrentUICulture = Thread.CurrentThread.CurrentUICulture;
			this.saveAsThread.IsBackground = true;
			this.saveAsThread.Start();
		}
		#endregion Methods

		#region Windows Form Designer generated code
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.SuspendLayout();
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(13, 15);
			this.ControlBox = false;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "SaveAsForm";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.Text = "SaveSolutionForm";
			this.TransparencyKey = System.Drawing.SystemColors.Control;
			this.Load += new System.EventHandler(this.SaveAsForm_Load);
			this.ResumeLayout(false);
		}
		#endregion Windows Form Designer generated code
	}
	#endregion Class SaveAsForm
}
