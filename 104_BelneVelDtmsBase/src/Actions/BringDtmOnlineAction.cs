using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Jigfdt.Fdt100;
using BelneVel.Dtms.Base.Base;
using BelneVel.Dtms.Base.Invokation;
using BelneVel.Dtms.Common;

namespace BelneVel.Dtms.Base.Actions
{
	/// <summary>
	/// Represents a bring DTM online action.
	/// </summary>
	internal sealed class BringDtmOnlineAction : ActionBase
	{
		#region Fields
		/// <summary>
		/// Captured at construction; these are the channels that get opened once the host
		/// connection succeeds.
		/// </summary>
		private readonly IEnumerable<ICommunicationChannelBase> channels;
		#endregion Fields

		#region Construction
		/// <summary>
		/// Initializes a new instance of the <see cref="BringDtmOnlineAction"/> class.
		/// </summary>
		/// <param name="owner">The owner.</param>
		/// <param name="communication">The communication.</param>
		public BringDtmOnlineAction(IDtmBase owner, IFdtCommunication communication) : base(owner)
		{
			this.Communication = communication;
			this.channels = this.Owner.CommunicationChannels;
		}
		#endregion Construction

		#region Properties
		/// <summary>
		/// Gets the communication.
		/// </summary>
		public IFdtCommunication Communication { get; private set; }

		/// <summary>
		/// Gets the response.
		/// </summary>
		public string Response { get; private set; }

		#endregion Properties

		#region Overrides of ActionBase
		/// <summary>
		/// Cancels this instance.
		/// </summary>
		/// <returns></returns>
		/// <exception cref="NotImplementedException">
		/// Always thrown by code style yet.
		/// </exception>
		public override bool Cancel()
		{
			throw new NotImplementedException();
		}

		/// <summary>
		/// Continues fulfillment if the action.
		/// </summary>
		/// <param name="response">The response.</param>
		public void Continue(string response)
		{
			this.Response = response;
			this.Continue();
		}

		/// <summary>
		/// Called if the action did not fulfill.
		/// </summary>
		protected override void Error()
		{
			// A disconnect request is built only when the host has already answered the connect.
			if (this.Owner.Communication != null && this.Response != null)
			{
				IXmlSerializable dr = this.Owner.CreateDisconnectRequest();
				if (dr != null)
				{
					throw new NotImplementedException();
				}
			}

			// Closes any channel that FulfillAction opened, so a failed attempt does not leave
			// some channels connected.
			foreach (ICommunicationChannelBase channel in this.channels.Where(channel => channel.IsConnected))
			{
                channel.Disconnect();
			}

			this.Owner.CurrentState = DtmStates.READY_FOR_CONFIGURATION;

			// After a failure the owner is left ready for configuration and reports offline.
			if (this.Owner.DtmProxy != null)
			{
				this.Owner.DtmProxy.Disconnect();
			}

			this.Owner.OnlineStateChangedNotifier.Notify(false);
		}

		/// <summary>
		/// Fulfills the action by being implemented in guests.
		/// </summary>
		/// <returns>
		///   <c>true</c> is the action is fulfilled, <c>false</c> otherwise.
		/// </returns>
		protected override bool FulfillAction()
		{
			// State is set first; the check after the reply fails if anything changed it while
			// this action was waiting.
			this.Owner.CurrentState = DtmStates.READY_FOR_BERING_ONLINE;
			if (this.Communication != null)
			{
				IXmlSerializable connectRequest = this.Owner.CreateConnectRequest();
                if (connectRequest == null)
				{
					return false;
				}
				// The owner is passed as the host's event sink, and this action's Id is the
				// request id that links the host's reply back to this action.
				if (!this.Invoke<bool, IFdtCommunicationEvents, string, string, string>(this.Communication.ConnectRequest, this.Owner, this.Id.ToString(), this.Owner.CurrentProtocolId.ToString(), SerializerHelper.ToString(connectRequest)))
				{
					return false;
				}
				if (!this.Wait())
				{
					return false;
				}
				if (this.Response == null)
				{
					return false;
				}
				IXmlSerializable response = this.Owner.ParseFieldbusFrame(this.Response);
				// Fails if the owner's state moved away from READY_FOR_BERING_ONLINE during the
				// wait, for example through a concurrent state change.
				if (!this.Owner.Connected(response) || this.Owner.CurrentState != DtmStates.READY_FOR_BERING_ONLINE)
				{
					return false;
				}
			}

			// Tries every channel even after one fails, and succeeds only when all are connected.
			// With no channels the result is true.
			bool success = true;
			foreach (ICommunicationChannelBase channel in this.channels)
			{
				if (!channel.IsConnected)
				{
					channel.Connect();
				}
				success &= channel.IsConnected;
			}
			return success;
		}

		/// <summary>
		/// Called upon successful fulfillment.
		/// </summary>
		protected override void Success()
		{
			this.Owner.CurrentState = DtmStates.READY_FOR_BERING_OFFLINE;
			// The communication is stored on the owner only after success, so it is not set on the
			// owner when the connect fails.
			this.Owner.Communication = this.Communication;
			this.Owner.OnlineStateChangedNotifier.Notify(true);
		}
		#endregion Overrides of ActionBase
	}
}
