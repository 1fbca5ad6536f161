using System;

using EcEniEngine;

using BelneVel.Dtms.EtherCat.Resources;
using Syritia.Fdt.Container.TopologyScan.States;

namespace BelneVel.Dtms.EtherCat.Ctk
{
	/// <summary>
	/// progress window for scan and import including cancel
	/// </summary>
	public class Progress : EcProgress
	{
	    /// <summary>
		/// The _action
		/// </summary>
		private readonly Action _action;

		/// <summary>
		/// The _text
		/// </summary>
		private readonly string _text;

		/// <summary>
		/// The _end
		/// </summary>
		private int _end;

		/// <summary>
		/// The _start
		/// </summary>
		private int _start;

		/// <summary>
		/// The _value
		/// </summary>
		private int _value;

	    /// <summary>
	    /// Target of every progress report; it must not be null once a report is made.
	    /// </summary>
	    private IScanState scanState;

		/// <summary>
		/// Initializes a new instance of the <see cref="Progress" /> class.
		/// </summary>
		/// <param name="text">The text.</param>
		/// <param name="action">The action.</param>
		internal Progress(IScanState scanDtm, string text, Action action)
		{
		    this.scanState = scanDtm;
		    this._text = text;
            
			this._action = action;
		}

		/// <summary>
		/// Performs an action with progress window.
		/// </summary>
		/// <param name="text">The text.</param>
		/// <param name="action">The action.</param>
		/// <returns></returns>
		public static bool Show(IScanState scanDtm, string text, Action action)
		{
		    Progress p = new Progress(scanDtm, text, action);
			return p.Run();
		}

		/// <summary>
		/// Cancel was pressed.
		/// </summary>
		/// <returns></returns>
		public override bool CancelPressed()
		{
			return this.MyProgressCancelPressed();
		}

		/// <summary>
		/// Enables the long time notification.
		/// </summary>
		public override void EnableLongTimeNotification()
		{
		}

		/// <summary>
		/// Sets the progress.
		/// </summary>
		/// <param name="value">The value. (0..100)</param>
		/// <returns>true => cancel pressed; false => continue</returns>
		public override bool SetProgress(int value)
		{
			this._value = value;
			return this.MyProgressReport();
		}

		/// <summary>
		/// Updates the progress.
		/// </summary>
		/// <returns>true => cancel pressed; false => continue</returns>
		public override bool UpdateProgress()
		{
			// Advances one step, relative to the range set by UseProgress.
			this._value++;
			return this.MyProgressReport();
		}

		/// <summary>
		/// Uses the progress.
		/// </summary>
		/// <param name="start">The start.</param>
		/// <param name="end">The end.</param>
		public override void UseProgress(int start, int end)
		{
			this._start = start;
			this._end = end;
		}

		/// <summary>
		/// My progress cancel pressed.
		/// </summary>
		/// <returns></returns>
		private bool MyProgressCancelPressed()
		{
			// Cancel is never reported, so Show always returns true.
			return false;
		}

		/// <summary>
		/// My progress hide.
		/// </summary>
		private void MyProgressHide()
		{
		}

		/// <summary>
		/// My progress report.
		/// </summary>
		/// <returns></returns>
		private bool MyProgressReport()
		{
			// Example: range 0..200 with value 50 gives 25. Start and end must differ: an empty
			// range divides by zero and the cast to short yields a meaningless number.
			double e = (100.0 / (this._end - this._start)) * this._value;
            scanState.ReportProgress((short)e);
			// Always continue, since a true return here only tells the engine the report was made.
			return true;
		}

		/// <summary>
		/// My progress show.
		/// </summary>
		private void MyProgressShow()
		{
		}

		/// <summary>
		/// Runs this instance.
		/// </summary>
		/// <returns></returns>
		private bool Run()
		{
			// Makes this instance the global EcProgress for the engine while the action runs.
			EcProgress.Current = this;
			this.MyProgressShow();
			this._action.Invoke();
			this.MyProgressHide();
			// If the action throws, this reset is skipped and Current keeps pointing at this
			// instance.
			EcProgress.Current = null;
			return !this.MyProgressCancelPressed();
		}
	}
}
