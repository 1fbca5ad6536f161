/*
 * Answers whether a DTM device type declares a bus protocol as required or supported. It turns the
 * protocol into its Guid through the description table, then searches the device type's bus
 * categories for that Guid with a matching communication type entry.
 */
namespace BelneVel.Dtms.Common
{
    using System;
    using System.Linq;

    using BelneVel.Dtms.Common.Xml.FDTDataTypesSchema;

    public static class BusProtocolExtensions
    {
        public static bool Requires(this DtmDeviceType dtmDeviceType, BusProtocols busProtocol)
        {
            return HasBusCategory(dtmDeviceType, busProtocol, communicationType.required);
        }

        public static bool Supports(this DtmDeviceType dtmDeviceType, BusProtocols busProtocol)
        {
            return HasBusCategory(dtmDeviceType, busProtocol, communicationType.supported);
        }

        public static Guid ToGuid(this BusProtocols protocol)
        {
            return BusProtocolDescription.Get(protocol).Guid;
        }

        public static Guid ToGuid(this PhysicalLayers layer)
        {
            return PhysicalLayerDescription.Get(layer).Guid;
        }

        /// <summary>
        /// A null at any level (BusCategories, its BusCategory list, or an entry's
        /// CommunicationTypeEntry) counts as no match and yields false. busProtocol.ToGuid() throws
        /// for a protocol with no description.
        /// </summary>
        private static bool HasBusCategory(this DtmDeviceType dtmDeviceType, BusProtocols busProtocol, communicationType communicationType)
        {
            var guid = busProtocol.ToGuid();

            return dtmDeviceType.BusCategories != null
                   && dtmDeviceType.BusCategories.BusCategory != null
                   && dtmDeviceType.BusCategories.BusCategory.Any(
                       busCategory =>
                       busCategory.busCategory == guid
                       && busCategory.CommunicationTypeEntry != null
                       && busCategory.CommunicationTypeEntry.Any(communicationTypeEntry => communicationTypeEntry.communicationType == communicationType));
        }
    }
}
