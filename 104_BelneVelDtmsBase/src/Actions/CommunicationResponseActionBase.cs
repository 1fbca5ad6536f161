using System;
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;
using Jigfdt.Fdt100;
using BelneVel.Dtms.Base.Base;
using BelneVel.Dtms.Base.Exceptions;
using BelneVel.Dtms.Common;

namespace BelneVel.Dtms.Base.Actions
{
	/// <summary>
	/// Represents an FDT control function response action.
	/// </summary>
	internal abstract class CommunicationResponseActionBase : CommunicationChannelActionBase
	{
		#region abstracts
		/// <summary>
		/// When implemented in derivates executes the control function.
		/// </summary>
		/// <returns></returns>
		protected abstract IXmlSerializable Execute();
		#endregion abstracts

		#region Properties
		/// <summary>
		/// Gets the fieldbus frame.
		/// </summary>
		public IXmlSerializable FieldbusFrame { get; private set; }

		/// <summary>
		/// Gets the result.
		/// </summary>
		public string Result { get; private set; }

		/// <summary>
		/// Gets the request id.
		/// </summary>
		public string RequestId { get; private set; }

		/// <summary>
		/// Gets the callback.
		/// </summary>
		public IFdtCommunicationEvents Callback { get; private set; }

		/// <summary>
		/// Gets the communication reference.
		/// </summary>
		public Guid CommunicationReference { get; private set; }
		#endregion Properties

		#region Construction
		/// <summary>
		/// Initializes a new instance of the <see cref="CommunicationResponseActionBase"/> class.
		/// </summary>
		/// <param name="channel">The channel.</param>
		/// <param name="requestId">The request id.</param>
		/// <param name="busProtocol">The bus protocol.</param>
		/// <param name="fieldbusFrame">The fieldbus frame.</param>
		/// <exception cref="InvalidCommunicationReferenceException">Failed to get callback for com. reference.</exception>
		protected CommunicationResponseActionBase(ICommunicationChannelBase channel, string requestId, BusProtocols busProtocol, string fieldbusFrame) : this(channel, requestId, busProtocol, fieldbusFrame, null)
		{
            // The callback is looked up from the communication reference read out of the frame. No
            // callback registered for that reference means the frame cannot be answered.
            this.Callback = channel.GetCallback(this.CommunicationReference);

			if (this.Callback == null)
			{
				throw new InvalidCommunicationReferenceException();
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="CommunicationResponseActionBase"/> class.
		/// </summary>
		/// <param name="channel">The channel.</param>
		/// <param name="requestId">The request id.</param>
		/// <param name="busProtocol">The bus protocol.</param>
		/// <param name="fieldbusFrame">The fieldbus frame.</param>
		/// <param name="callback">The callback.</param>
		protected CommunicationResponseActionBase(ICommunicationChannelBase channel, string requestId, BusProtocols busProtocol, string fieldbusFrame, IFdtCommunicationEvents callback) : base(channel)
		{
			this.RequestId = requestId;
			// Parsing happens in the constructor, so a malformed frame fails when the action is
			// created, before it is started.
			this.FieldbusFrame = channel.ParseFieldbusFrame(busProtocol, fieldbusFrame);
			// The reference is taken from the parsed frame, which is why parsing must come first.
			this.CommunicationReference = channel.GetCommunicationReference(this.FieldbusFrame);
			this.Callback = callback;
		}
		#endregion Construction

		#region Overrides of ActionBase
		/// <summary>
		/// Fulfills the action by being implemented in guests.
		/// </summary>
		/// <returns>
		///   <c>true</c> is the action is fulfilled, <c>false</c> otherwise.
		/// </returns>
		[SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
		sealed protected override bool FulfillAction()
		{
			// A null response means failure and leads to Error. Otherwise the serialized response
			// becomes Result for Success.
			IXmlSerializable response = this.Execute();
			bool result = response != null;
			if (response != null)
			{
				this.Result = SerializerHelper.ToString(response);
			}

			return result;
		}
		#endregion Overrides of ActionBase
	}
}
