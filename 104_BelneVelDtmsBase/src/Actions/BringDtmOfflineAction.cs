using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using BelneVel.Dtms.Base.Base;
using BelneVel.Dtms.Common;

namespace BelneVel.Dtms.Base.Actions
{
	/// <summary>
	/// Represents a bring DTM offline action.
	/// </summary>
	internal sealed class BringDtmOfflineAction : ActionBase
	{
		#region Fields
		/// <summary>
		/// Captured at construction, so this action works on the channels the owner held when it
		/// was created.
		/// </summary>
		private readonly IEnumerable<ICommunicationChannelBase> channels;
		#endregion Fields

		#region Properties
		/// <summary>
		/// Gets or sets the response.
		/// </summary>
		/// <value>
		/// The response.
		/// </value>
		public string Response { get; set; }
		#endregion Properties

		#region Construction
		/// <summary>
		/// Initializes a new instance of the <see cref="BringDtmOfflineAction"/> class.
		/// </summary>
		/// <param name="owner">The owner.</param>
		public BringDtmOfflineAction(IDtmBase owner) : base(owner)
		{
			this.channels = this.Owner.CommunicationChannels;
		}
		#endregion Construction

		#region Overrides of ActionBase
		/// <summary>
		/// Fulfills the action by being implemented in guests.
		/// </summary>
		/// <returns>
		///   <c>true</c> is the action is fulfilled, <c>false</c> otherwise.
		/// </returns>
		protected override bool FulfillAction()
		{
			// The state is set before any request, so the owner already reports that it is going
			// offline while it waits for the reply.
			this.Owner.CurrentState = DtmStates.GOING_OFFLINE;
			// With no communication there is nothing to disconnect, and only the local channels
			// are closed.
			if (this.Owner.Communication != null)
			{
				IXmlSerializable connectRequest = this.Owner.CreateDisconnectRequest();
				if (connectRequest == null)
				{
					return false;
				}
				if (!this.Owner.Communication.DisconnectRequest(this.Id.ToString(), SerializerHelper.ToString(connectRequest)))
				{
					return false;
				}
				// Wait blocks until Continue(string) is called with the host reply, or until the
				// ten-minute timeout ends. A timeout counts as failure.
				if (!this.Wait())
				{
					return false;
				}
				// A null reply counts as failure, so ParseFieldbusFrame is never given null.
				if (this.Response == null)
				{
					return false;
				}
				IXmlSerializable response = this.Owner.ParseFieldbusFrame(this.Response);
				if (!this.Owner.Disconnected(response))
				{
					return false;
				}
			}

			// Local channels are closed only after the host has confirmed the disconnect. On
			// failure they stay open, which matches the online state set in Error.
			foreach (ICommunicationChannelBase channel in this.channels)
			{
				if (channel.IsConnected)
				{
					channel.Disconnect();
				}
			}

			return true;
		}

		/// <summary>
		/// Called upon successful fulfillment.
		/// </summary>
		protected override void Success()
		{
			this.Owner.CurrentState = DtmStates.READY_FOR_CONFIGURATION;
			this.Owner.OnlineStateChangedNotifier.Notify(false);
			this.Owner.PreparedToReleaseCommunication.Notify();
		}

		/// <summary>
		/// Called if the action did not fulfill.
		/// </summary>
		protected override void Error()
		{
			// On failure the owner returns to its online state and reports online again.
			this.Owner.CurrentState = DtmStates.READY_FOR_BERING_OFFLINE;
			this.Owner.OnlineStateChangedNotifier.Notify(true);
		}

		/// <summary>
		/// Cancels this instance.
		/// </summary>
		/// <returns>
		///   <c>true</c> if cancelled successfully, <c>false</c> otherwise.
		/// </returns>
		/// <exception cref="NotImplementedException">
		/// Always thrown by code style yet.
		/// </exception>
		public override bool Cancel()
		{
			throw new NotImplementedException();
		}
		#endregion Overrides of ActionBase

		#region interface
		/// <summary>
		/// Continues fulfillment if the action.
		/// </summary>
		/// <param name="response">The response.</param>
		internal void Continue(string response)
		{
			// Response must be stored before the wait event is set, because FulfillAction reads it
			// as soon as Wait returns.
			this.Response = response;
			this.Continue();
		}
		#endregion interface
	}
}
