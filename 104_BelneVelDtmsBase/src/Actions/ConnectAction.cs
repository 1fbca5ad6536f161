using System.Xml.Serialization;
using Jigfdt.Fdt100;
using BelneVel.Dtms.Base.Base;
using BelneVel.Dtms.Common;
using BelneVel.Dtms.Common.Xml.FDTConnectResponseSchema;
using BelneVel.Dtms.Common.Xml.DTMInformationSchema;

namespace BelneVel.Dtms.Base.Actions
{
	/// <summary>
	/// Represents an FDT control function connect action.
	/// </summary>
	internal sealed class ConnectAction : CommunicationResponseActionBase
	{
		/// <summary>
		/// Built once for all connect replies and serialized to a string, so each reply sends the
		/// same parent information.
		/// </summary>
		private static readonly string DefaultParentInformation;

		static ConnectAction()
		{
			// Declares FDT version 1.21 as the parent version in every connect reply.
			DefaultParentInformation = new FDTConnectResponseRoot
			{
				ParentVersion = new ParentVersion
				{
					fdtvers_FDTVersion = new FDTVersion
					{
						major = 1,
						minor = 21
					}
				}
			}.ToString();
		}

		#region Properties
		/// <summary>
        /// Gets the bus protocol.
        /// </summary>
        public BusProtocols BusProtocol { get; private set; }
		#endregion Properties

		#region Construction
		/// <summary>
		/// Initializes a new instance of the <see cref="ConnectAction"/> class.
		/// </summary>
		/// <param name="channel">The channel.</param>
		/// <param name="requestId">The request id.</param>
		/// <param name="callback">The callback.</param>
		/// <param name="busProtocol">The protocol.</param>
		/// <param name="fieldbusFrame">The fieldbus frame.</param>
		public ConnectAction(ICommunicationChannelBase channel, string requestId, IFdtCommunicationEvents callback, BusProtocolDescription busProtocol, string fieldbusFrame)
			: base(channel, requestId, busProtocol.Protocol, fieldbusFrame, callback)
		{
			// Kept because Execute registers the callback and connects with this protocol.
			this.BusProtocol = busProtocol.Protocol;
		}
		#endregion Construction

		#region Overrides of CommunicationResponseActionBase
		/// <summary>
		/// When implemented in derivates executes the control function.
		/// </summary>
		/// <returns></returns>
		protected override IXmlSerializable Execute()
		{
			// The callback must be registered before connecting, so frames arriving for this
			// reference during or after the connect can be routed to it.
			this.Channel.AddCallback(this.CommunicationReference, this.Callback, this.BusProtocol);
            return this.Channel.Connect(this.BusProtocol, this.FieldbusFrame, this.CommunicationReference);
		}

		/// <summary>
		/// Cancels this instance.
		/// </summary>
		/// <returns></returns>
		/// <exception cref="System.NotImplementedException">
		/// Always thrown by code style yet.
		/// </exception>
		public override bool Cancel()
		{
			throw new System.NotImplementedException();
		}

		/// <summary>
		/// Called if the action did not fulfill.
		/// </summary>
		protected override void Error()
		{
			// send connect error response
			this.Channel.RemoveCallback(this.CommunicationReference);
			// Drops the callback registered in Execute, so a failed connect leaves no route
			// behind.
			IFdtCommunicationEvents2 callback2 = this.Callback as IFdtCommunicationEvents2;
			// Hosts that only implement the older events interface get no error reply.
			if (callback2 != null)
			{
				string response = SerializerHelper.ToString(this.Channel.CreateErrorFrame(this.FieldbusFrame));
				callback2.OnConnectResponse2(this.RequestId, DefaultParentInformation, response);
			}
		}

		/// <summary>
		/// Called upon successful fulfillment.
		/// </summary>
		protected override void Success()
		{
			// Hosts that support the newer interface also receive the parent information. The
			// others get the plain reply.
			IFdtCommunicationEvents2 callback2 = this.Callback as IFdtCommunicationEvents2;
			if (callback2 != null)
			{
				callback2.OnConnectResponse2(this.RequestId, DefaultParentInformation, this.Result);
			}
			else
			{
				this.Callback.OnConnectResponse(this.RequestId, this.Result);
			}
		}
		#endregion Overrides of CommunicationResponseActionBase
	}
}
