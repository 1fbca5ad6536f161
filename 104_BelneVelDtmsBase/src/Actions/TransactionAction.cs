using System;
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;
using BelneVel.Dtms.Base.Base;
using BelneVel.Dtms.Common;

namespace BelneVel.Dtms.Base.Actions
{
	/// <summary>
	/// Represents a synchronous transaction on an online DTM.
	/// </summary>
	internal sealed class TransactionAction : ActionBase
	{
		#region Properties
		/// <summary>
		/// Gets the request.
		/// </summary>
		public IXmlSerializable Request { get; private set; }

		/// <summary>
		/// Gets the response.
		/// </summary>
		public IXmlSerializable Response { get; private set; }
		#endregion Properties

		#region Construction
		/// <summary>
		/// Initializes a new instance of the <see cref="TransactionAction"/> class.
		/// </summary>
		/// <param name="owner">The owner.</param>
		/// <param name="request">The request.</param>
		public TransactionAction(IDtmBase owner, IXmlSerializable request) : base(owner)
		{
			this.Request = request;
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
			// This action's Id is sent as the request id, so the host's reply can be routed back
			// through Continue(string).
			string fieldbusFrame = SerializerHelper.ToString(this.Request);

			bool success = this.Owner.Communication.TransactionRequest(this.Id.ToString(), fieldbusFrame);
			// The result of Wait is ignored: a timeout still counts as success, with Response left
			// null.
			if (success)
			{
				this.Wait();
			}
			return success;
		}

		/// <summary>
		/// Called upon successful fulfillment.
		/// </summary>
		protected override void Success()
		{ }

		/// <summary>
		///  Called if the action did not fulfill.
		/// </summary>
		[SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
		protected override void Error()
		{
			throw new NotImplementedException();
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

		#region internal
		/// <summary>
		/// Continues the action.
		/// </summary>
		/// <param name="result">The result.</param>
		internal void Continue(string result)
		{
			// If parsing fails, the error is reported and Response stays null, but listeners are
			// still notified and the waiting thread is still released.
			try
			{
				this.Response = this.Owner.ParseFieldbusFrame(result);
			}
            catch (Exception ex)
            {
                Owner.DtmMessageNotifier.NotifyError(ex);
            }

            // FireTransacted runs before Continue, so listeners are notified before the waiting
            // FulfillAction returns.
            this.Owner.FireTransacted(this.Id, this.Response);
			this.Continue();
		}
		#endregion internal
	}
}
