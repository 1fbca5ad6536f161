/*
 * Extension methods on IecType that map a data type to its FDT signal category or to the largest
 * value of a small integer type; both throw ArgumentException for any type their switch does not
 * list.
 */
using System;
using Syritia.SignalConnection;
using BelneVel.SignalConnection.Common.Enums;

namespace BelneVel.SignalConnection.ImportExportWizards.IOConnections.Exchange
{
    internal static class Extensions
    {
        /// <summary>
        /// Bit-string and boolean types map to Bit, signed integers to Signed and unsigned integers
        /// to Unsigned, e.g. DINT gives Signed and UDINT gives Unsigned; every other type throws.
        /// </summary>
        public static FdtSignalType GetFdtSignalType(this IecType dataType)
        {
            switch (dataType)
            {
                case IecType.BOOL:
                case IecType.BYTE:
                case IecType.WORD:
                case IecType.DWORD:
                case IecType.LWORD:
                case IecType.BIT:
                    return FdtSignalType.Bit;
                case IecType.SINT:
                case IecType.INT:
                case IecType.DINT:
                case IecType.LINT:
                    return FdtSignalType.Signed;
                case IecType.USINT:
                case IecType.UINT:
                case IecType.UDINT:
                case IecType.ULINT:
                    return FdtSignalType.Unsigned;
                default:
                    // The exception message is the parameter name, not a description of the
                    // rejected value.
                    throw new ArgumentException("dataType");
            }
        }

        /// <summary>
        /// Covers only 8- and 16-bit integers: 127 = 2^7−1, 255 = 2^8−1, 32767 = 2^15−1 and 65535 =
        /// 2^16−1; wider types such as DINT throw.
        /// </summary>
        public static ulong GetMaxValue(this IecType dataType)
        {
            switch (dataType)
            {
                case IecType.SINT:
                    return 127;
                case IecType.USINT:
                    return 255;
                case IecType.INT:
                    return 32767;
                case IecType.UINT:
                    return 65535;
                default:
                    throw new ArgumentException("dataType");
            }
        }
    }
}
