using System;
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;

using Jigfdt.Fdt100;
using BelneVel.Dtms.Base.Attributes;
using BelneVel.Dtms.Base.Base;
using BelneVel.Dtms.Common;

namespace BelneVel.Dtms.ProfibusCP5614
{
	/// <summary>
	/// The channel of the profibus communication module.
	/// </summary>
	[BusProtocol(BusProtocols.PROFIBUS)]
	internal class ProfibusCommunicationChannel : CommunicationChannelBase
	{
		/// <summary>
		/// Gets a value indicating whether this <see cref="CommunicationChannelBase" /> supports
		/// connections.
		/// </summary>
		/// <value>
		/// <c>true</c> if this <see cref="CommunicationChannelBase" /> supports connections;
		/// otherwise, <c>false</c>.
		/// </value>
		/// <remarks>
		/// The module does not use a device scan.
		/// </remarks>
		public override bool CanConnect
		{
			// Reports false because this channel never connects to devices itself.
			[SuppressMessage(
				"Microsoft.Design",
				"CA1065:DoNotRaiseExceptionsInUnexpectedLocations",
				Justification = "Intent of the implementation.")]
			get
			{
				// Returning false keeps callers from reaching Connect, which throws.
				return false;
			}
		}

		/// <summary>
		/// Gets a value indicating whether this <see cref="CommunicationChannelBase" /> supports
		/// disconnection.
		/// </summary>
		/// <value>
		/// <c>true</c> if this <see cref="CommunicationChannelBase" /> supports disconnection; otherwise,
		/// <c>false</c>.
		/// </value>
		/// <remarks>
		/// The module does not use a device scan.
		/// </remarks>
		public override bool CanDisconnect
		{
			[SuppressMessage(
				"Microsoft.Design",
				"CA1065:DoNotRaiseExceptionsInUnexpectedLocations",
				Justification = "Intent of the implementation.")]
			get
			{
				// Returning false keeps callers from reaching Disconnect, which throws.
				return false;
			}
		}

		/// <summary>
		/// Gets a value indicating whether the communication module is connected.
		/// </summary>
		/// <value>
		/// <c>true</c> if this module is connected to the fieldbus; otherwise <c>false</c>.
		/// </value>
		/// <remarks>
		/// The module does not handle any device communication.
		/// </remarks>
		public override bool IsConnected
		{
			[SuppressMessage(
				"Microsoft.Design",
				"CA1065:DoNotRaiseExceptionsInUnexpectedLocations",
				Justification = "Intent of the implementation.")]
			get
			{
				// Always false, since the card does no bus communication.
				return false;
			}
		}

		/// <summary>
		/// Returns a value indicating whether it is valid to add a device to this channel.
		/// </summary>
		/// <param name="dtm">The device to check for being valid.</param>
		/// <returns>
		/// Always <c>true</c>.
		/// </returns>
		public override bool CanAdd(IDtm dtm)
		{
			// all devices supported.
			return true;
		}

		/// <summary>
		/// Passes the master usage of the communication DTM to the new child device.
		/// </summary>
		/// <param name="childsystemTag">The addressing of the channel where the device should be added.</param>
		/// <param name="dtm">The added device.</param>
		/// <remarks>
		/// Overrides the virtual method to add additional handling after the
		/// device has been added.
		/// </remarks>
		protected override void OnAddChild(string childsystemTag, IDtm dtm)
		{
			// Only static slave devices take over the master setting; any other device is added
			// unchanged.
			var slave = dtm as StaticProfibusDeviceDtm;
			if (slave != null)
			{
				// get the communication DTM.
				var communication = slave.ParentDtm as ProfibusCommunicationDtm;

				// The parent may be another kind of DTM, in which case the slave keeps its own
				// setting.
				if (communication != null)
				{
					// The slave then rebuilds its IO channels through its MasterUsed setter when
					// the value differs.
					slave.MasterUsed = communication.MasterUsed;
				}
			}
		}

		/// <summary>
		/// Returns a value indicating whether it is valid to remove a device from this channel.
		/// </summary>
		/// <param name="dtm">The device to check for being valid.</param>
		/// <returns>
		/// Always <c>true</c>.
		/// </returns>
		public override bool CanRemove(IDtm dtm)
		{
			// all devices supported.
			return true;
		}

		/// <summary>
		/// Cancels a running scan.
		/// </summary>
		/// <exception cref="System.NotSupportedException">This module does not scan for devices.</exception>
		public override void CancelScan()
		{
			// All bus operations below throw, since the card does no bus communication; callers
			// must check the Can properties first.
			throw new NotSupportedException();
		}

		/// <summary>
		/// Connects all child devices to the fieldbus.
		/// </summary>
		/// <exception cref="System.NotSupportedException">This module does not handle any device communication.</exception>
		public override void Connect()
		{
			// Connecting is not supported, matching CanConnect returning false.
			throw new NotSupportedException();
		}

		/// <summary>
		/// Connects the with the specified fieldbus.
		/// </summary>
		/// <param name="busProtocol">The bus protocol.</param>
		/// <param name="fieldbusFrame">The fieldbus frame.</param>
		/// <param name="communicationReference">The communication reference.</param>
		/// <returns>
		/// The response frame from the module.
		/// </returns>
		/// <exception cref="System.NotSupportedException">A fieldbus message cannot be parsed by this module.</exception>
		public override IXmlSerializable Connect(
			BusProtocols busProtocol,
			IXmlSerializable fieldbusFrame,
			Guid communicationReference)
		{
			// Frames are never sent by this module.
			throw new NotSupportedException();
		}

		/// <summary>
		/// Creates the error frame.
		/// </summary>
		/// <param name="fieldbusFrame">The fieldbus frame.</param>
		/// <returns>
		/// The new error frame.
		/// </returns>
		/// <exception cref="System.NotSupportedException">A fieldbus message cannot be parsed by this module.</exception>
		public override IXmlSerializable CreateErrorFrame(IXmlSerializable fieldbusFrame)
		{
			// No error frames exist, because no frames are parsed.
			throw new NotSupportedException();
		}

		/// <summary>
		/// Disconnects all child devices from the fieldbus.
		/// </summary>
		/// <exception cref="System.NotSupportedException">This module does not handle any device communication.</exception>
		public override void Disconnect()
		{
			// Disconnecting is not supported, matching CanDisconnect returning false.
			throw new NotSupportedException();
		}

		/// <summary>
		/// Disconnects the specified fieldbus frame.
		/// </summary>
		/// <param name="fieldbusFrame">The fieldbus frame.</param>
		/// <returns>
		/// The module response to the request.
		/// </returns>
		/// <exception cref="System.NotSupportedException">A fieldbus message cannot be parsed by this module.</exception>
		public override IXmlSerializable Disconnect(IXmlSerializable fieldbusFrame)
		{
			// Frames are never sent, so there is nothing to disconnect.
			throw new NotSupportedException();
		}

		/// <summary>
		/// Gets the communication reference.
		/// </summary>
		/// <param name="fieldbusFrame">The fieldbus frame.</param>
		/// <returns>
		/// The communication reference.
		/// </returns>
		/// <exception cref="System.NotSupportedException">A fieldbus message cannot be parsed by this module.</exception>
		public override Guid GetCommunicationReference(IXmlSerializable fieldbusFrame)
		{
			// No communication references are ever handed out.
			throw new NotSupportedException();
		}

		/// <summary>
		/// Parses the fieldbus frame.
		/// </summary>
		/// <param name="busProtocol">The bus protocol.</param>
		/// <param name="fieldbusFrame">The fieldbus frame.</param>
		/// <returns>
		/// The parsed fieldbus frame.
		/// </returns>
		/// <exception cref="System.NotSupportedException">A fieldbus message cannot be parsed by this module.</exception>
		public override IXmlSerializable ParseFieldbusFrame(BusProtocols busProtocol, string fieldbusFrame)
		{
			// Frames are never parsed by this module.
			throw new NotSupportedException();
		}

		/// <summary>
		/// Scans the fieldbus for devices.
		/// </summary>
		/// <param name="busProtocol">The bus protocol.</param>
		/// <returns>
		/// The response with all device addresses.
		/// </returns>
		/// <exception cref="System.NotSupportedException">A device scan is not supported by this module.</exception>
		public override IXmlSerializable Scan(BusProtocols busProtocol)
		{
			// The card does not scan the bus for devices.
			throw new NotSupportedException();
		}

		/// <summary>
		/// Transacts the specified request.
		/// </summary>
		/// <param name="fieldbusFrame">The request.</param>
		/// <returns>
		/// The response.
		/// </returns>
		/// <exception cref="System.NotSupportedException">
		/// A fieldbus request is not supported by this module.
		/// </exception>
		public override IXmlSerializable Transact(IXmlSerializable fieldbusFrame)
		{
			// Requests are never forwarded to the bus.
			throw new NotSupportedException();
		}
	}
}
