using System;

namespace BelneVel.OnlineServicesFacade
{
	/// <summary> Represents the event arguments for a connection error. </summary>
	public class ConnectionErrorEventArgs : EventArgs
	{
		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="ConnectionErrorEventArgs"/> class.
		/// </summary>
		public ConnectionErrorEventArgs()
		{
		}


		/// <summary>
		/// Initializes a new instance of the <see cref="ConnectionErrorEventArgs"/> class.
		/// </summary>
		/// <param name="error">The error that occured.</param>
		public ConnectionErrorEventArgs(Exception error)
		{
			// Error may be null, as with the parameterless constructor; ToString then prints just
			// the prefix.
			Error = error;
		}

		#endregion

		#region Public properties

		/// <summary>
		/// Gets or sets the error that occured.
		/// </summary>
		/// <value>The error that occured.</value>
		public Exception Error
		{
			get;set;
		}

		#endregion

		#region Overrides of Object

		/// <summary>
		/// Returns a <see cref="System.String" /> that represents this instance.
		/// </summary>
		/// <returns>
		/// A <see cref="System.String" /> that represents this instance.
		/// </returns>
		public override string ToString()
		{
			// This relies on the exception's own ToString, so the output includes type, message
			// and stack trace.
			return string.Format("Error: {0}", Error);
		}
		#endregion
	}
}
