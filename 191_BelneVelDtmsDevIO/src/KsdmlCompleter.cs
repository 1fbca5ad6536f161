/*
 * Fills in values a KDML profile may omit, and can fold byte offsets into bit offsets.
 * CreateImplicitData walks profile, device and IO channels, stopping at a null profile, device or
 * channel array, and gives each channel a default BitLength from its data type and then a default
 * CalibrationFactor derived from that length. Values already marked Specified are kept.
 */
using BelneVel.Dtms.Common.Xml.Kdml;

namespace BelneVel.Dtms.DevIO
{
    internal static class KsdmlCompleter
    {
        internal static void CreateImplicitData(this KdmlProfile kdml)
        {
            if (kdml != null)
            {
                kdml.Device.CreateImplicitData();
            }
        }

        /// <summary>
        /// Moves each channel's byte offset into its bit offset so the absolute address is
        /// unchanged: ByteOffset 2, BitOffset 3 becomes ByteOffset 0, BitOffset 19. Returns without
        /// change if the profile, device or channel array is null.
        /// </summary>
        internal static void CalculateBitAddresses(this KdmlProfile kdml)
        {
            Device device = kdml?.Device;
            if (device == null)
            {
                return;
            }

            IOChannel[] iOChannels = device.IOChannels;
            if (iOChannels == null)
            {
                return;
            }

            foreach (IOChannel iOChannel in iOChannels)
            {
                iOChannel.BitOffset += iOChannel.ByteOffset << 3;
                iOChannel.BitOffsetSpecified = true;
                iOChannel.ByteOffset = 0u;
            }
        }

        private static void CreateImplicitData(this Device device)
        {
            if (device != null)
            {
                device.IOChannels.CreateImplicitData();
            }
        }

        private static void CreateImplicitData(this IOChannel[] ioChannels)
        {
            if (ioChannels != null)
            {
                foreach (IOChannel ioChannel in ioChannels)
                {
                    ioChannel.CreateImplicitData();
                }
            }
        }

        /// <summary>
        /// Bit length must be settled before the calibration step, which shifts by BitLength. Data
        /// types not listed here, such as REAL or STRING, keep their bit length unspecified.
        /// </summary>
        private static void CreateImplicitData(this IOChannel ioChannel)
        {
            if (!ioChannel.BitLengthSpecified)
            {
                switch (ioChannel.DataType)
                {
                    case IecDataType.LINT:
                    case IecDataType.ULINT:
                    case IecDataType.LWORD:
                        ioChannel.BitLength = 64u;
                        ioChannel.BitLengthSpecified = true;
                        break;
                    case IecDataType.BOOL:
                        ioChannel.BitLength = 1u;
                        ioChannel.BitLengthSpecified = true;
                        break;
                    case IecDataType.SINT:
                    case IecDataType.USINT:
                    case IecDataType.BYTE:
                        ioChannel.BitLength = 8u;
                        ioChannel.BitLengthSpecified = true;
                        break;
                    case IecDataType.INT:
                    case IecDataType.UINT:
                    case IecDataType.WORD:
                        ioChannel.BitLength = 16u;
                        ioChannel.BitLengthSpecified = true;
                        break;
                    case IecDataType.DINT:
                    case IecDataType.UDINT:
                    case IecDataType.DWORD:
                        ioChannel.BitLength = 32u;
                        ioChannel.BitLengthSpecified = true;
                        break;
                }
            }

            if (ioChannel.CalibrationFactorSpecified)
            {
                return;
            }

            // The default calibration factor is the largest value the type holds in BitLength
            // bits: signed types get 2^(n-1) - 1, so INT with 16 bits gives 32767; unsigned types
            // get 2^n - 1, so UINT gives 65535. ULINT is set to ulong.MaxValue directly, since
            // shifting a 64-bit value by 64 shifts by 0 and would give 0. Other types get no
            // factor.
            switch (ioChannel.DataType)
            {
                case IecDataType.ULINT:
                    ioChannel.CalibrationFactor = ulong.MaxValue;
                    ioChannel.CalibrationFactorSpecified = true;
                    break;
                case IecDataType.SINT:
                case IecDataType.INT:
                case IecDataType.DINT:
                case IecDataType.LINT:
                    ioChannel.CalibrationFactor = (1uL << (int)ioChannel.BitLength - 1) - 1;
                    ioChannel.CalibrationFactorSpecified = true;
                    break;
                case IecDataType.USINT:
                case IecDataType.UINT:
                case IecDataType.UDINT:
                    ioChannel.CalibrationFactor = (1uL << (int)ioChannel.BitLength) - 1;
                    ioChannel.CalibrationFactorSpecified = true;
                    break;
            }
        }
    }
}
