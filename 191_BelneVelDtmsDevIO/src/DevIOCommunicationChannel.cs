/*
 * Exposes a DevIOClient to the DTM framework as a communication channel. Connect builds a client
 * from the owning DevIOCommunicationDtm's address, port and update interval plus the image
 * offsets, and Disconnect tears it down, so connection state is simply whether a client exists.
 * The frame-based Connect and Disconnect only record or check a communication reference. Scanning,
 * transactions and error frames throw NotSupportedException.
 */
using Jigfdt.Fdt100;
using BelneVel.Dtms.Base.Attributes;
using BelneVel.Dtms.Base.Base;
using BelneVel.Dtms.Common;
using BelneVel.Dtms.Common.Xml.FDTDataTypesSchema;
using BelneVel.Dtms.Common.Xml.FDTDevIOCommunicationSchema;
using System;
using System.Net;
using System.Xml.Serialization;

namespace BelneVel.Dtms.DevIO
{
	[BusProtocol(BusProtocols.Dev)]
	public class DevIOCommunicationChannel : CommunicationChannelBase
	{
		private Guid communicationReference = Guid.Empty;

		internal DevIOClient DevIOClient { get; private set; }

		/// <summary>
		/// While the owner's remote address is Any or None, it reports an error and returns false;
		/// otherwise it is true only when no client exists.
		/// </summary>
		public override bool CanConnect
		{
			get
			{
				DevIOCommunicationDtm owner = (DevIOCommunicationDtm)Owner;
				if ((owner.RemoteIp.Equals(IPAddress.Any) || owner.RemoteIp.Equals(IPAddress.None)))
				{
					owner.DtmMessageNotifier.NotifyError("dev_ConnectionUndefined");
					return false;
				}

				return DevIOClient == null;
			}
		}

		public override bool CanDisconnect
		{
			get { return DevIOClient != null; }
		}

		/// <summary>
		/// True as soon as Connect has created a client, even while that client's socket is still
		/// connecting.
		/// </summary>
		public override bool IsConnected
		{
			get { return DevIOClient != null; }
		}

		/// <summary>
		/// Allows only a single child.
		/// </summary>
		public override bool CanAdd(IDtm dtm)
		{
			return Children.Count == 0;
		}

		public override bool CanRemove(IDtm dtm)
		{
			return true;
		}

		public override void CancelScan()
		{
			throw new NotSupportedException();
		}

		public override void Connect()
		{
			DevIOCommunicationDtm owner = (DevIOCommunicationDtm)Owner;

			DevIOClient = new DevIOClient();
			DevIOClient.Connect(owner.RemoteIp, owner.Port, owner.UpdateInterval, this.GetInputImageOffset(), this.GetOutputImageOffset());
		}

		/// <summary>
		/// Stores the given reference whether or not a client exists. When not connected, the
		/// response has no ConnectResponse; otherwise its ConnectResponse echoes the reference with
		/// the error left at Unknown.
		/// </summary>
		public override IXmlSerializable Connect(BusProtocols busProtocol, IXmlSerializable fieldbusFrame, Guid communicationReference)
		{
			ConnectRequest request = ((FDTDevIOCommunicationRoot)fieldbusFrame).ConnectRequest;
			communicationError error = communicationError.Unknown;

			this.communicationReference = communicationReference;
			if (!IsConnected)
			{
				error = communicationError.noConnection;
			}

			return new FDTDevIOCommunicationRoot()
			{
				ConnectResponse = (error != communicationError.Unknown ? null : new ConnectResponse()
				{
					communicationReference = communicationReference,
					fdt_CommunicationError = error.ToCommunicationError(),
				}),
			};
		}

		public override IXmlSerializable CreateErrorFrame(IXmlSerializable fieldbusFrame)
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// Stops the client's threads and drops it, so IsConnected turns false and CanConnect can
		/// become true again.
		/// </summary>
		public override void Disconnect()
		{
			DevIOClient.Disconnect();
			DevIOClient = null;
		}

		/// <summary>
		/// A reference that differs from the stored one yields invalidCommunicationReference and
		/// leaves the stored reference as it is; a match resets it to Guid.Empty. In both cases the
		/// response echoes the request's reference.
		/// </summary>
		public override IXmlSerializable Disconnect(IXmlSerializable fieldbusFrame)
		{
			Guid reference = ((FDTDevIOCommunicationRoot)fieldbusFrame).DisconnectRequest.communicationReference;
			communicationError error = communicationError.Unknown;

			if (!reference.Equals(communicationReference))
			{
				error = communicationError.invalidCommunicationReference;
			}
			else
			{
				communicationReference = Guid.Empty;
			}

			return new FDTDevIOCommunicationRoot()
			{
				DisconnectResponse = new DisconnectResponse()
				{
					communicationReference = reference,
					fdt_CommunicationError = error.ToCommunicationError(),
				},
			};
		}

		public override Guid GetCommunicationReference(IXmlSerializable fieldbusFrame)
		{
			return ((FDTDevIOCommunicationRoot)fieldbusFrame).GetCommunicationReference();
		}

		public override IXmlSerializable ParseFieldbusFrame(BusProtocols busProtocol, string fieldbusFrame)
		{
			return FDTDevIOCommunicationRoot.Parse(fieldbusFrame);
		}

		public override IXmlSerializable Scan(BusProtocols busProtocol)
		{
			throw new NotSupportedException();
		}

		public override IXmlSerializable Transact(IXmlSerializable fieldbusFrame)
		{
			throw new NotSupportedException();
		}
	}
}
