namespace BelneVel.Common.ApplicationServices.SmartPadCommunication
{
	using System;

	/// <summary>
	/// Event args for SmartPadError event.
	/// </summary>
	public class SmartPadErrorEventArgs : EventArgs
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="SmartPadErrorEventArgs"/> class.
		/// </summary>
		/// <param name="errorText">A long description of the error.</param>
		public SmartPadErrorEventArgs(string errorText)
		{
			// Stored without a check, so a null or empty text reaches handlers as given.
			this.ErrorText = errorText;
		}

		/// <summary>
		/// Gets the error description.
		/// </summary>
		public string ErrorText { get; private set; }
	}
}
