namespace BelneVel.Common.ApplicationServices.Messaging
{
	using System;

	/// <summary>
	/// Provides event data for the IMessageService.MessageRemoved event.
	/// </summary>
	public class MessageRemovedEventArgs : EventArgs
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="MessageRemovedEventArgs"/> class.
		/// </summary>
		/// <param name="confirmed">Indicates if the message is to be confirmed.</param>
		public MessageRemovedEventArgs(bool confirmed)
		{
			// Fixed at construction through the private setter, so every handler of one removal
			// sees the same value.
			this.Confirmed = confirmed;
		}

		/// <summary>
		/// Gets a value indicating whether the message is to be confirmed.
		/// </summary>
		public bool Confirmed { get; private set; }
	}
}
