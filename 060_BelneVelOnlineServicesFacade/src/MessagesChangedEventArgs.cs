using System;

using BelneVel.Contracts.Monitoring;

namespace BelneVel.OnlineServicesFacade
{
	/// <summary>
	/// Represents the event arguments for the MessagesChanged event.
	/// </summary>
	public class MessagesChangedEventArgs : EventArgs
	{
		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="MessagesChangedEventArgs"/> class.
		/// </summary>
		/// <param name="changes">The message changes detected by the runtime message manager.</param>
		public MessagesChangedEventArgs(RuntimeDisplayMessageChanges changes)
		{
			// Changes is set once here and cannot be set from outside.
			Changes = changes;
		}
		#endregion

		#region Public properties

		/// <summary>
		/// Gets the message changes detected by the runtime message manager.
		/// </summary>
		public RuntimeDisplayMessageChanges Changes { get; private set; }
		#endregion
	}
}
