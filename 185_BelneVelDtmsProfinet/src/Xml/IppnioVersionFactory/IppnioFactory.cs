/*
 * Builds the IPPNIO root object for a PROFINET communication DTM and checks its network settings
 * before returning it. Create, an extension method on the DTM, parses the firmware version into a
 * static field and rejects more than 64 child application relations. It then builds the relations
 * through ApplicationRelationFactory, whose parameter and submodule factories get the same
 * version, and wraps them in a root whose version object depends on the firmware. Validate checks
 * the children, compares every pair of relations and checks each relation on its own. Errors go to
 * the DTM message notifier and make Create return null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using Jigfdt.Fdt100;
using BelneVel.Dtms.Base.Base;
using BelneVel.Dtms.Base.HelperClasses;
using BelneVel.Dtms.Base.Topology.Interfaces;
using BelneVel.Dtms.Profinet.Infrastructure;
using BelneVel.Dtms.Profinet.Interfaces;
using BelneVel.Dtms.Profinet.Xml.Interfaces;
using BelneVel.Dtms.Profinet.Xml.Ippnio1;

namespace BelneVel.Dtms.Profinet.Xml.IppnioVersionFactory
{
    #region LANDALIA IPPNIO Data Structure
    internal static class IppnioFactory
    {
        /// <summary>
        /// Overwritten at the start of each Create call and read later in that same call; it holds
        /// the firmware version of the last DTM processed.
        /// </summary>
        private static System.Version controllerVersion;

        /// <summary>
        /// Fixed limit on the number of child application relations that Create accepts.
        /// </summary>
        private static int GetMaxSupportedDevices()
        {
            return 64;
        }

        /// <summary>
        /// Creates an IppnioRoot instance for KR C4 or KR C5.
        /// </summary>
        /// <param name="dtm">The DTM.</param>
        /// <param name="forceRtc2">Only supported for KR C4. This parameter will be removed once KR C5 is supported.</param>
        /// <returns>An instance of class IppnioRoot.</returns>
        public static IIppnioRoot Create(this ProfinetCommunicationDtm dtm, bool forceRtc2)
        {
            // System.Version throws on a firmware string that is not in dotted numeric form, so in
            // that case Create throws instead of returning null.
            controllerVersion = new System.Version(dtm.FirmwareVersion);

            // The relation factory and both helper factories get the same parsed version, so their
            // version-dependent choices agree.
            var applicationRelationFactory = new ApplicationRelationFactory(
                    controllerVersion,
                    new ApplicationRelationParameterFactory(controllerVersion),
                    new SubmoduleFactory(controllerVersion));

            IIppnioRoot Instance;

            var applicationRelations = dtm.CommunicationChannel.Children;
            var maxSupportedDevices = GetMaxSupportedDevices();
            // The count is checked before any relation is built; for example 65 children give an
            // error naming the limit and a null result.
            if (applicationRelations.Count > maxSupportedDevices)
            {
                dtm.DtmMessageNotifier.NotifyError("ProfinetDeviceSettings_MaxDevices", maxSupportedDevices);
                return null;
            }

            IApplicationRelation[] applicationRelationssss = applicationRelationFactory.CreateApplicationRelations(applicationRelations, forceRtc2);

            // Name of station support is worked out from the raw child list, not from the built
            // relations.
            var controllerVersusParameter = new ControllerParameters(ApplicationRelationFactory.IsNameOfStationSupported(applicationRelations), controllerVersion);

            // Both branches build an Ippnio1.IppnioRoot. Firmware at or above 8.5 gets the Ippnio2
            // version instance; older firmware gets the Ippnio1 instance and also has its UUID set
            // through UuidCalculator.
            if (controllerVersion.IsHigherThanOrEqualTo85())
            {
                Instance = new Ippnio1.IppnioRoot(controllerVersusParameter, applicationRelationssss, Ippnio2.IppnioVersion.GetDefaultInstance());
            }
            else
            {
                Instance = new Ippnio1.IppnioRoot(controllerVersusParameter, applicationRelationssss, Ippnio1.IppnioVersion.GetDefaultInstance());
                UuidCalculator.SetUuid(Instance);
            }

            // A root that fails validation is discarded; the notifier has already received the
            // reasons.
            if (!Validate(Instance, dtm))
            {
                return null;
            }

            return Instance;
        }

        /// <summary>
        /// Converts the stored Punycode station name into its display form for error messages.
        /// </summary>
        private static string GetDisplayStationName(string deviceStationName)
        {
            return ProfinetNameOfStation.FromPunycode(deviceStationName).DisplayName;
        }

        /// <summary>
        /// Validates the IppnioRoot instance.
        /// </summary>
        /// <param name="instance">The instance to validate.</param>
        /// <param name="dtm">The DTM.</param>
        /// <returns>True if valid otherwise false.</returns>
        private static bool Validate(IIppnioRoot instance, IDtmBase dtm)
        {
            bool valid = true;
            // If the channel rejects its children, Validate stops here, so none of the address
            // checks below report anything.
            if (!(dtm.CommunicationChannels[0] as IProfinetCommunicationChannel).ValidateChildren())
            {
                return false;
            }

            int count = instance.ApplicationRelations.Length;

            #region NetworkAddressValidation
            // Compares every unordered pair once: with three relations the pairs are (0,1), (0,2)
            // and (1,2). Only DeviceParameters[0] of each relation is used. The network part is IP
            // AND mask, byte by byte, and a pair must have equal network parts, equal masks and
            // different IPs. A failed check reports its own error and the loops go on, so one call
            // can report several problems.
            for (int applicationLoop1 = 0; applicationLoop1 < (count - 1); applicationLoop1++)
            {
                var deviceParameterForApplicationLoop1 = instance.ApplicationRelations[applicationLoop1].DeviceParameters[0];
                var netAddressValueForDeviceParameter1 = ByteAnd(deviceParameterForApplicationLoop1.IP.GetAddressBytes(), deviceParameterForApplicationLoop1.Mask.GetAddressBytes());
                for (int applicationLoop2 = applicationLoop1 + 1; applicationLoop2 < count; applicationLoop2++)
                {
                    var deviceParameterForApplicationLoop2 = instance.ApplicationRelations[applicationLoop2].DeviceParameters[0];
                    var netAddressValueForDeviceParameter2 = ByteAnd(deviceParameterForApplicationLoop2.IP.GetAddressBytes(), deviceParameterForApplicationLoop2.Mask.GetAddressBytes());
                    if (!ByteEquals(netAddressValueForDeviceParameter1, netAddressValueForDeviceParameter2))
                    {
                        dtm.DtmMessageNotifier.NotifyError("XmlGeneration_InvalidNetworkAddress", GetDisplayStationName(deviceParameterForApplicationLoop1.StationName), GetDisplayStationName(deviceParameterForApplicationLoop2.StationName));
                        valid = false;
                    }

                    if (!deviceParameterForApplicationLoop1.Mask.Equals(deviceParameterForApplicationLoop2.Mask))
                    {
                        dtm.DtmMessageNotifier.NotifyError("XmlGeneration_DifferentSubNetMask", GetDisplayStationName(deviceParameterForApplicationLoop1.StationName), GetDisplayStationName(deviceParameterForApplicationLoop2.StationName));
                        valid = false;
                    }

                    if (deviceParameterForApplicationLoop1.IP.Equals(deviceParameterForApplicationLoop2.IP))
                    {
                        dtm.DtmMessageNotifier.NotifyError("XmlGeneration_MultipleIPAddress", GetDisplayStationName(deviceParameterForApplicationLoop1.StationName), GetDisplayStationName(deviceParameterForApplicationLoop2.StationName));
                        valid = false;
                    }
                }
            }
            #endregion

            // Any address in this list makes a device IP fail the IP check below; the list does
            // not hold accepted addresses.
            var validIpAddresses = new List<IPAddress>(2)
            {
                new IPAddress(new byte[] { 0x7F, 0x00, 0x00, 0x01 }),
                new IPAddress(new byte[] { 0x00, 0x00, 0x00, 0x00 })
            };

            // Per-relation checks run for every relation, also when count is 1 and the pair loop
            // above did nothing.
            for (int index = 0; index < count; index++)
            {
                var applicationRelation = instance.ApplicationRelations[index];

                #region Valid Range Of ArUid
                // ArUid values 0 and 1 are reported as invalid; 2 and above pass.
                if (applicationRelation.ArUid < 2)
                {
                    dtm.DtmMessageNotifier.NotifyError("XmlGeneration_InvalidAruid", GetDisplayStationName(applicationRelation.DeviceParameters[0].StationName));
                    valid = false;
                }
                #endregion

                var deviceParameter = applicationRelation.DeviceParameters[0];

                // SubnetMask should have valid values
                if (!ValidSubNetMasks.Contains(deviceParameter.Mask))
                {
                    // ValidSubNetMasks holds the 33 contiguous masks, from all ones down to all
                    // zeros, so any non-contiguous mask is reported here.
                    dtm.DtmMessageNotifier.NotifyError("XmlGeneration_InvalidSubnetmask", GetDisplayStationName(applicationRelation.DeviceParameters[0].StationName));
                    valid = false;
                }

                // IP should not be 127.0.0.1 or 0.0.0.0 and should not end with 0 or 255
                if (validIpAddresses.Contains(deviceParameter.IP) || (deviceParameter.IP.GetAddressBytes()[3] == 0xFF) || (deviceParameter.IP.GetAddressBytes()[3] == 0x00))
                {
                    // Only the fourth address byte is tested for 0 or 255, so this test gives the
                    // same result whatever the mask is.
                    dtm.DtmMessageNotifier.NotifyError("XmlGeneration_InvalidIPAddress", GetDisplayStationName(applicationRelation.DeviceParameters[0].StationName));
                    valid = false;
                }

                // Device IP and gateway are both masked with the device mask, and the gateway must
                // fall in the same network. For example, last bytes 10 and 1 under a last mask
                // byte of 0 both reduce to 0 and match.
                var ip = ByteAnd(deviceParameter.IP.GetAddressBytes(), deviceParameter.Mask.GetAddressBytes());
                var gateway = ByteAnd(deviceParameter.Gateway.GetAddressBytes(), deviceParameter.Mask.GetAddressBytes());

                if (!ByteEquals(ip, gateway))
                {
                    dtm.DtmMessageNotifier.NotifyError("XmlGeneration_DifferentNetworks", GetDisplayStationName(deviceParameter.StationName));
                    valid = false;
                }
            }

            return valid;
        }

        /// <summary>
        /// ANDs byte by byte. The result has the length of array1, and array2 must be at least as
        /// long; two IPv4 address byte arrays of four bytes each meet this.
        /// </summary>
        private static byte[] ByteAnd(IReadOnlyList<byte> array1, IReadOnlyList<byte> array2)
        {
            byte[] result = new byte[array1.Count];
            for (int loop = 0; loop < array1.Count; loop++)
            {
                result[loop] = (byte)(array1[loop] & array2[loop]);
            }

            return result;
        }

        /// <summary>
        /// Arrays of different length count as unequal; otherwise they are compared position by
        /// position, stopping at the first difference.
        /// </summary>
        private static bool ByteEquals(IReadOnlyList<byte> array1, IReadOnlyList<byte> array2)
        {
            if (array1.Count != array2.Count)
            {
                return false;
            }

            for (int loop = 0; loop < array1.Count; loop++)
            {
                if (array1[loop] != array2[loop])
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Valid Subnet Masks.
        /// </summary>
        private static readonly List<IPAddress> ValidSubNetMasks = new List<IPAddress>
        {
            new IPAddress(new byte[] { 0xFF, 0xFF, 0xFF, 0xFF }),
            new IPAddress(new byte[] { 0xFF, 0xFF, 0xFF, 0xFE }),
            new IPAddress(new byte[] { 0xFF, 0xFF, 0xFF, 0xFC }),
            new IPAddress(new byte[] { 0xFF, 0xFF, 0xFF, 0xF8 }),
            new IPAddress(new byte[] { 0xFF, 0xFF, 0xFF, 0xF0 }),
            new IPAddress(new byte[] { 0xFF, 0xFF, 0xFF, 0xE0 }),
            new IPAddress(new byte[] { 0xFF, 0xFF, 0xFF, 0xC0 }),
            new IPAddress(new byte[] { 0xFF, 0xFF, 0xFF, 0x80 }),
            new IPAddress(new byte[] { 0xFF, 0xFF, 0xFF, 0x00 }),
            new IPAddress(new byte[] { 0xFF, 0xFF, 0xFE, 0x00 }),
            new IPAddress(new byte[] { 0xFF, 0xFF, 0xFC, 0x00 }),
            new IPAddress(new byte[] { 0xFF, 0xFF, 0xF8, 0x00 }),
            new IPAddress(new byte[] { 0xFF, 0xFF, 0xF0, 0x00 }),
            new IPAddress(new byte[] { 0xFF, 0xFF, 0xE0, 0x00 }),
            new IPAddress(new byte[] { 0xFF, 0xFF, 0xC0, 0x00 }),
            new IPAddress(new byte[] { 0xFF, 0xFF, 0x80, 0x00 }),
            new IPAddress(new byte[] { 0xFF, 0xFF, 0x00, 0x00 }),
            new IPAddress(new byte[] { 0xFF, 0xFE, 0x00, 0x00 }),
            new IPAddress(new byte[] { 0xFF, 0xFC, 0x00, 0x00 }),
            new IPAddress(new byte[] { 0xFF, 0xF8, 0x00, 0x00 }),
            new IPAddress(new byte[] { 0xFF, 0xF0, 0x00, 0x00 }),
            new IPAddress(new byte[] { 0xFF, 0xE0, 0x00, 0x00 }),
            new IPAddress(new byte[] { 0xFF, 0xC0, 0x00, 0x00 }),
            new IPAddress(new byte[] { 0xFF, 0x80, 0x00, 0x00 }),
            new IPAddress(new byte[] { 0xFF, 0x00, 0x00, 0x00 }),
            new IPAddress(new byte[] { 0xFE, 0x00, 0x00, 0x00 }),
            new IPAddress(new byte[] { 0xFC, 0x00, 0x00, 0x00 }),
            new IPAddress(new byte[] { 0xF8, 0x00, 0x00, 0x00 }),
            new IPAddress(new byte[] { 0xF0, 0x00, 0x00, 0x00 }),
            new IPAddress(new byte[] { 0xE0, 0x00, 0x00, 0x00 }),
            new IPAddress(new byte[] { 0xC0, 0x00, 0x00, 0x00 }),
            new IPAddress(new byte[] { 0x80, 0x00, 0x00, 0x00 }),
            new IPAddress(new byte[] { 0x00, 0x00, 0x00, 0x00 }),
        };
    }
    #endregion
}
