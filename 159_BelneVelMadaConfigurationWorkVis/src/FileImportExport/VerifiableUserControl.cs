/*
 * Base for wizard pages: valid by default, and subclasses raise ValidityChanged through
 * FireValidityChanged so listeners re-check IsPageValid.
 */
namespace BelneVel.MadaConfiguration.WorkVisual.FileImportExport
{
	using System;
	using System.Windows.Forms;

	public class VerifiableUserControl : UserControl
	{
		public event EventHandler ValidityChanged;

		public virtual bool IsPageValid()
		{
			return true;
		}

		protected virtual void FireValidityChanged()
		{
			EventHandler eventHandler = this.ValidityChanged;
			eventHandler?.Invoke(this, EventArgs.Empty);
		}
	}
}
