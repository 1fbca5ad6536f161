/*
 * Decodes the two channel-property bytes. The second byte gives Type, and the bits of the first
 * byte give the flags, Specifier and Direction. Severity is derived from the two maintenance
 * flags. Write returns the caller's original array unchanged, so reading a block and writing it
 * back gives the same bytes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using BelneVel.Dtms.Base.Enums;
using BelneVel.Dtms.Profinet.Network.DceRpc.Pnio.Enumerations;
using JetBrains.Annotations;

namespace BelneVel.Dtms.Profinet.Network.DceRpc.Pnio
{
    [PublicAPI]
    public class ChannelProperties : IRecordDataWrite
    {
        #region Fields

        private const int FixedSize = 2;

        private readonly byte[] channelArray;

        #endregion

        public ChannelProperties(byte[] bytes)
        {
            if (bytes == null)
            {
                throw new ArgumentNullException(nameof(bytes));
            }

            // An array of any length other than 2 is rejected with the same exception type as a
            // null array.
            if (bytes.Length != FixedSize)
            {
                throw new ArgumentNullException(nameof(bytes));
            }
            // The caller's array is stored itself, not a copy, so later changes to it by either
            // side show up in Write.
            channelArray = bytes;

            byte kind = bytes[1];
            // Values 0 to 7 map straight onto the enum and anything higher becomes Other. For
            // example, a second byte of 2 gives (ChannelPropertiesType)2, and 9 gives Other.
            if (kind > 7)
            {
                Type = ChannelPropertiesType.Other;
            }
            else
            {
                Type = (ChannelPropertiesType)kind;
            }

            // GetBits yields the most significant bit first, so bits[7] is bit 0 of the byte.
            // Accumulative is bit 0, MaintenanceRequired bit 1 and MaintenanceDemanded bit 2.
            // Specifier uses bits 4 and 3, and Direction uses bits 7, 6 and 5.
            bool[] bits = GetBits(bytes[0]).ToArray();

            Accumulative = bits[7];
            MaintenanceRequired = bits[6];
            MaintenanceDemanded = bits[5];

            var specifier = new BitArray(new[] { bits[3], bits[4] });

            Specifier = (ChannelSpecifier)specifier.GetIntFromBitArray();

            var direction = new BitArray(new[] { bits[0], bits[1], bits[2] });

            Direction = (ChannelDirection)direction.GetIntFromBitArray();
        }

        #region Properties

        public bool Accumulative { get; }

        public ChannelDirection Direction { get; }

        public bool MaintenanceDemanded { get; }

        public bool MaintenanceRequired { get; }

        public AlarmSeverity Severity
        {
            get
            {
                // Neither flag set and both flags set both give Error; only exactly one flag picks
                // a maintenance level.
                if (!MaintenanceRequired && !MaintenanceDemanded)
                {
                    return AlarmSeverity.Error;
                }
                if (MaintenanceRequired && !MaintenanceDemanded)
                {
                    return AlarmSeverity.Maintenance_required;
                }
                if (!MaintenanceRequired && MaintenanceDemanded)
                {
                    return AlarmSeverity.Maintenance_demanded;
                }

                return AlarmSeverity.Error;
            }
        }

        public ChannelSpecifier Specifier { get; }

        public ChannelPropertiesType Type { get; }

        #endregion
        /// <summary>
        /// Tests the top bit and then shifts left by doubling, so 0xA0 yields true, false, true and
        /// then five false values.
        /// </summary>
        private static IEnumerable<bool> GetBits(byte b)
        {
            for (int i = 0; i < 8; i++)
            {
                yield return (b & 0x80) != 0;
                b *= 2;
            }
        }

        #region IEntityWrite Members

        public byte[] Write()
        {
            return channelArray;
        }

        #endregion
    }
}
