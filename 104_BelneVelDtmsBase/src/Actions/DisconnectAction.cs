using System;
using System.Xml.Serialization;
using BelneVel.Dtms.Base.Base;
using BelneVel.Dtms.Common;

namespace BelneVel.Dtms.Base.Actions
{
	/// <summary>
	/// Represents an FDT control function Disconnect action.
	/// </summary>
	internal sealed class DisconnectAction : CommunicationResponseActionBase
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="DisconnectAction"/> class.
		/// </summary>
		/// <param name="channel">The channel.</param>
		/// <param name="requestId">The request id.</param>
		/// <param name="busProtocol">The bus protocol.</param>
		/// <param name="filedbusFrame">The fieldbus frame.</param>
		public DisconnectAction(ICommunicationChannelBase channel, string requestId, BusProtocolDescription busProtocol, string filedbusFrame)
			: base(channel, requestId, busProtocol.Protocol, filedbusFrame)
		{ }

		#region Overrides of CommunicationResponseActionBase

		/// <summary>
		/// When implemented in derivates executes the control function.
		/// </summary>
		/// <returns></returns>
		protected override IXmlSerializable Execute()
		{
            // The disconnect is done synchronously on the channel and must return a reply frame to
            // count as a success.
            return this.Channel.Disconnect(this.FieldbusFrame);
		}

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
		/// Called if the action did not fulfill.
		/// </summary>
		protected override void Error()
		{
			throw new NotImplementedException();
		}

		/// <summary>
		/// Called upon successful fulfillment.
		/// </summary>
		protected override void Success()
		{
			// The host is answered first, and then the callback for this reference is removed, so
			// later frames for it are no longer routed.
			this.Callback.OnDisconnectResponse(this.RequestId, this.Result);
			this.Channel.RemoveCallback(this.CommunicationReference);
		}
		#endregion Overrides of CommunicationResponseActionBase
	}
}
