using System;
using System.Diagnostics.CodeAnalysis;
using System.Text;
using BelneVel.Dtms.Base.Base;
using BelneVel.Dtms.Common;

namespace BelneVel.Dtms.Base.Actions
{
	/// <summary>
	/// Action representing a bus scan.
	/// </summary>
	internal sealed class BusScanAction : CommunicationChannelActionBase
	{
		/// <summary>
		/// Stays null if the scan returns nothing. That can still reach Success after a cancel,
		/// which then notifies a null result.
		/// </summary>
		private string ScanResult;
		private readonly BusProtocolDescription BusProtocol;
		private bool Canceled;

		/// <summary>
		/// Initializes a new instance of the <see cref="BusScanAction"/> class.
		/// </summary>
		/// <param name="owner">The owner.</param>
		/// <param name="id">The id.</param>
		/// <param name="busProtocol">The bus protocol.</param>
		public BusScanAction(ICommunicationChannelBase owner, Guid id, Guid busProtocol) : base(owner, id)
		{
			this.BusProtocol = BusProtocolDescription.Get(busProtocol);
		}

		#region Overrides of ActionBase
		/// <summary>
		/// Fulfills the action by being implemented in guests.
		/// </summary>
		/// <returns>
		///   <c>true</c> is the action is fulfilled, <c>false</c> otherwise.
		/// </returns>
		protected override bool FulfillAction()
		{
			// Runs synchronously and blocks until the scan ends or CancelScan makes it return.
			var response = this.Channel.Scan(this.BusProtocol.Protocol);
			if (response != null)
			{
				this.ScanResult = SerializerHelper.ToString(response);
			}

			// A cancelled scan counts as a success even with no response, so no error frame is
			// sent for it.
			return response != null || this.Canceled;
		}

		/// <summary>
		/// Called upon successful fulfillment.
		/// </summary>
		protected override void Success()
		{
			this.Owner.ScanResponseNotifier.Notify(this, this.ScanResult);
		}

		/// <summary>
		/// Called if the action did not fulfill.
		/// </summary>
		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Reviewed.")]
		protected override void Error()
		{
			// Builds a fixed scan reply with resultState="error", so the listener always gets a
			// well-formed reply even when the scan fails.
			StringBuilder builder = new StringBuilder();
			// The ident namespace prefix is the protocol's NamespacePrefix followed by "ident".
			builder.Append("<FDT xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\" xmlns:");
			builder.Append(this.BusProtocol.NamespacePrefix);
			builder.Append("ident=\"x-schema:");
			builder.Append(this.BusProtocol.IdentSchema);
			builder.Append("\" xmlns:dt=\"urn:schemas-microsoft-com:datatypes\" xmlns:fdt=\"x-schema:FDTDataTypesSchema.xml\" xmlns=\"x-schema:");
			builder.Append(this.BusProtocol.ScanIdentSchema);
			builder.Append("\"><ScanIdentifications fdt:busCategory=\"");
			builder.Append(this.BusProtocol.Guid);
			builder.Append("\" resultState=\"error\"/></FDT>");
			this.Owner.ScanResponseNotifier.Notify(this,builder.ToString());
		}

		/// <summary>
		/// Cancels this instance.
		/// </summary>
		/// <returns>
		///   <c>true</c> if cancelled successfully, <c>false</c> otherwise.
		/// </returns>
		public override bool Cancel()
		{
			// Repeated calls return true without calling CancelScan again.
			if (this.Canceled)
			{
				return true;
			}
			this.Canceled = true;
			this.Channel.CancelScan();

			return true;
		}
		#endregion Overrides of ActionBase
	}
}
