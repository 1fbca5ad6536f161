/*
 * Picks an icon from the embedded resources for a DTM. GetDtmIcon walks the bus protocols and uses
 * the device-icon table for a Required channel or the communication-icon table for a Supported
 * one. Each table switches on the BusProtocols value and falls back to a default icon for unlisted
 * values.
 */
using System.Collections.Generic;
using System.Drawing;

using BelneVel.Dtms.Base.Enums;
using BelneVel.Dtms.Base.Resources;
using BelneVel.Dtms.Common;

namespace BelneVel.Dtms.Base.Description
{
	public static class DtmIconFactory
	{
		/// <summary>
		/// Loaded once when the class is first used, and shared by every caller.
		/// </summary>
		public static readonly Icon LandaliaOrangeIntelligence = Resources.Resources.OrangeIntelligenze;

		public static Icon GetCommunicationDtmIcon(BusProtocols busProtocol)
		{
			switch (busProtocol)
			{
				case BusProtocols.CcLinkHART:
					return Resources.Resources.Communication_PROFINET;
				case BusProtocols.CcLinkIE:
				case BusProtocols.CcLinkIEField:
				case BusProtocols.HandForce:
					return Resources.Resources.Communication_PROFIBUS;
				case BusProtocols.CcLink:
					return Resources.Resources.Communication_INTERBUS;
				case BusProtocols.ProfiBus:
				case BusProtocols.ModbusRTU:
					return Resources.Resources.Communication_ETHERCAT;
				case BusProtocols.RsBus:
				case BusProtocols.Ebm2_2_IO_Link:
					return Resources.Resources.Communication_DEVICENET;
				case BusProtocols.ProgrammableFocusing:
					return Resources.Resources.Communication_ProgrammableFocusing;
				case BusProtocols.ArcLink:
					return Resources.Resources.Communication_ArcLink;
				default:
					return Resources.Resources.Communication_DEFAULT;
			}
		}

		public static Icon GetDeviceDtmIcon(BusProtocols busProtocol)
		{
			switch (busProtocol)
			{
				case BusProtocols.CcLinkHART:
					return Resources.Resources.icon_PROFINET;
				case BusProtocols.CcLink:
					return Resources.Resources.icon_DEFAULTDEVICE;
				case BusProtocols.ArcLink:
					return Resources.Resources.Communication_ArcLink;
				case BusProtocols.RsBus:
				case BusProtocols.Ebm2_2_IO_Link:
					return Resources.Resources.Communication_DEVICENET;
				case BusProtocols.CcLinkIE:
				case BusProtocols.CcLinkIEField:
				case BusProtocols.HandForce:
					return Resources.Resources.Communication_PROFIBUS;
				default:
					return Resources.Resources.icon_DEFAULTDEVICE;
			}
		}

		/// <summary>
		/// Only the first protocol whose ChannelType is Required or Supported decides the icon, and
		/// entries with any other channel type are skipped. For example, [A with another type, B
		/// Required CcLink] yields icon_DEFAULTDEVICE. Returns null for an empty sequence or when
		/// no entry matches.
		/// </summary>
		public static Icon GetDtmIcon(IEnumerable<BusProtocol> busProtocols)
		{
			foreach (var busProtocol in busProtocols)
			{
				switch (busProtocol.ChannelType)
				{
					case ChannelTypes.Required:
						var deviceIcon = GetDeviceDtmIcon(busProtocol.Protocol);
						return deviceIcon;

					case ChannelTypes.Supported:
						var communicationIcon = GetCommunicationDtmIcon(busProtocol.Protocol);
						return communicationIcon;
				}
			}

			return null;
		}
	}
}
