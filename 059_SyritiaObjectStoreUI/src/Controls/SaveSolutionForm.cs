/*
 * Runs a parameterless save handler on a background thread while a tiny borderless form is shown.
 * The form's Load event starts the worker. The worker closes the form with DialogResult.OK once
 * the handler returns, or with Abort after storing the thrown exception in Exception. The close is
 * routed back through Invoke when it runs off the UI thread.
 */
using System;
using System.Threading;
using System.Windows.Forms;

namespace Syritia.ObjectStoreUI.Controls
{
	#region Class SaveSolutionForm
	/// <summary>
	/// 	Dummy form to show cursor while saving.
	/// </summary>
	[System.Reflection.Obfuscation(
		Exclude=true,
		ApplyToMembers=false)]
	internal class SaveSolutionForm : Form
	{
		#region Private/Internal fields
		private readonly Action handler;
		private Exception exception;
		private Thread saveThread;
		#endregion Private/Internal fields

		#region Properties
		public Exception Exception
		{
			get	{ return this.exception; }
		}
		#endregion Properties

		#region Methods
		/// <summary>
		/// Initializes a new instance of the <see cref="SaveSolutionForm"/> class.
		/// </summary>
		public SaveSolutionForm(Action handler)
		{
			if (handler == null)
			{
				throw new ArgumentNullException("handler");
			}
			this.handler = handler;
			InitializeComponent();
		}

		private void Save()
		{
			var result = DialogResult.Abort;

			try
			{
				this.handler();

				result = DialogResult.OK;
			}
			catch (Exception e)
			{
				// The exception is stored rather than rethrown, so the caller can inspect it after
				// the form closes.
				this.exception = e;
				result = DialogResult.Abort;
			}
			finally
			{
				// The check is true when the worker thread runs this, which is the case when Load
				// started it.
				if (InvokeRequired)
				{
					Invoke(new Action<DialogResult>(Close), result);
				}
				else
				{
					this.Close(result);
				}
			}
		}

		private void Close(DialogResult result)
		{
			// Assigning the result first means the closed form reports OK or Abort.
			DialogResult = result;
			Close();
		}

		private void SaveSolutionForm_Load(object sender, EventArgs e)
		{
			this.saveThread = new Thread(Save);
			this.saveThread.Name = "Save Solution";
			this.saveThread.CurrentCulture = Thread.CurrentThread.CurrentCulture;
			this.saveThread.CurrentUICulture = Thread.CurrentThread.CurrentUICulture;
			// A background thread does not keep the process alive if the application exits
			// mid-save.
			this.saveThread.IsBackground = true;
			this.saveThread.Start();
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
			this.Name = "SaveSolutionForm";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.Text = "SaveSolutionForm";
			this.TransparencyKey = System.Drawing.SystemColors.Control;
			this.Load += new System.EventHandler(this.SaveSolutionForm_Load);
			this.ResumeLayout(false);
		}
		#endregion Windows Form Designer generated code
	}
	#endregion Class SaveSolutionForm
}
