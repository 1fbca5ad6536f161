using System;
using System.Diagnostics.CodeAnalysis;
using BelneVel.Dtms.Base.Base;

namespace BelneVel.Dtms.Base.Actions
{
	/// <summary>
	/// Represents an action within the context of a communication channel.
	/// </summary>
	[SuppressMessage("Microsoft.Design", "CA1063:ImplementIDisposableCorrectly")]
	internal abstract class CommunicationChannelActionBase : ActionBase
	{
		/// <summary>
		/// Gets the channel.
		/// </summary>
		public ICommunicationChannelBase Channel { get; private set; }

		/// <summary>
		/// Initializes a new instance of the <see cref="CommunicationChannelActionBase"/> class.
		/// </summary>
		/// <param name="channel">The communication channel.</param>
		protected CommunicationChannelActionBase(ICommunicationChannelBase channel) : base(channel.Owner)
		{
			// The action's owner is the channel's owner, so state changes and notifications go to
			// the DTM that owns the channel.
			this.Channel = channel;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="CommunicationChannelActionBase"/> class.
		/// </summary>
		/// <param name="channel">The channel to associate for callback on fullfillment.</param>
		/// <param name="invokeId">The invoke id.</param>
		[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
		protected CommunicationChannelActionBase(ICommunicationChannelBase channel, Guid invokeId) : base(channel.Owner, invokeId)
		{
			// The given invoke id becomes the action Id instead of a new Guid.
			this.Channel = channel;
		}
	}
}
