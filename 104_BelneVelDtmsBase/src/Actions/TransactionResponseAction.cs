using System;
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;
using BelneVel.Dtms.Base.Base;
using BelneVel.Dtms.Common;

namespace BelneVel.Dtms.Base.Actions
{
	/// <summary>
	/// Represents an FDT Transaction response.
	/// </summary>
	internal sealed class TransactionResponseAction : CommunicationResponseActionBase
	{
		#region Construction
		/// <summary>
		/// Initializes a new instance of the <see cref="TransactionResponseAction"/> class.
		/// </summary>
		/// <param name="owner">The owner.</param>
		/// <param name="requestId">The request id.</param>
		/// <param name="busProtocol">The protocol.</param>
		/// <param name="fieldbusFrame">The fieldbus frame.</param>
		public TransactionResponseAction(ICommunicationChannelBase owner, string requestId, BusProtocolDescription busProtocol, string fieldbusFrame)
			: base(owner, requestId, busProtocol.Protocol, fieldbusFrame)
		{
		}
		#endregion Construction

		#region Overrides of CommunicationResponseActionBase
		/// <summary>
		/// When implemented in derivates executes the control function.
		/// </summary>
		/// <returns></returns>
		protected override IXmlSerializable Execute()
		{
			// The transaction runs synchronously on the channel; a null reply leads to Error.
			return this.Channel.Transact(this.FieldbusFrame);
		}

		/// <summary>
		/// Called upon successful fulfillment.
		/// </summary>
		protected override void Success()
		{
			this.Callback.OnTransactionResponse(this.RequestId, this.Result);
		}

		/// <summary>
		/// Called if the action did not fulfill.
		/// </summary>
		[SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope")]
		protected override void Error()
		{
			// On failure the host still gets an answer: an error frame built from the request
			// frame.
			string response = SerializerHelper.ToString(this.Channel.CreateErrorFrame(this.FieldbusFrame));
			this.Callback.OnTransactionResponse(this.RequestId, response);
		}

		/// <summary>
		/// Cancels this instance.
		/// </summary>
		/// <returns></returns>
		/// <exception cref="NotSupportedException">
		/// Always thtown by code style yet.
		/// </exception>
		public override bool Cancel()
		{
			throw new NotSupportedException();
		}
		#endregion Overrides of CommunicationResponseActionBase
	}
}
