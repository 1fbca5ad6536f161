/*
 * Picks the PNIO record index used for input or output signal data. The factory chooses a standard
 * or a device-specific variant from the device description. Each private variant sets Value from
 * the signal type and tags itself with its IndexType. Callers see only the abstract PnioIndex.
 */
using BelneVel.Dtms.Base.Description;
using System;

namespace BelneVel.Dtms.Profinet.Network.DceRpc
{
    internal abstract class PnioIndex
    {
        internal UInt16 Value { get; set; }

        internal ProfinetIndexType IndexType { get; set; }
    }

    internal static class PnioIndexFactory
    {
        internal static PnioIndex CreatePnioIndex(DeviceDescription deviceDescription, Common.Xml.FDTDataTypesSchema.signalType signalType)
        {
            switch (GetIndex(deviceDescription))
            {
                case ProfinetIndexType.Standard:
                    return new PnioIndexStandard(signalType);

                case ProfinetIndexType.Specific:
                    return new PnioIndexSpecific(signalType);

                default:
                    throw new NotSupportedException("Index type is not supported!");
            }
        }

        private static ProfinetIndexType GetIndex(DeviceDescription deviceDescription)
        {
            // Without a description, the standard index applies instead of an error.
            if (deviceDescription == null)
            {
                return ProfinetIndexType.Standard;
            }

            // The test is a case-insensitive substring match on the name, so any device name
            // containing that text selects the specific index.
            if (deviceDescription.Name.ToUpperInvariant().Trim().Contains("TURCK TBEN-L"))
            {
                return ProfinetIndexType.Specific;
            }
            else
            {
                return ProfinetIndexType.Standard;
            }
        }

        private class PnioIndexSpecific : PnioIndex
        {
            public PnioIndexSpecific(Common.Xml.FDTDataTypesSchema.signalType signalType)
            {
                // Only Input and Output are handled; any other signal type leaves Value at 0,
                // while IndexType is still set.
                switch (signalType)
                {
                    case Common.Xml.FDTDataTypesSchema.signalType.Input:
                        Value = 0x13;
                        break;
                    case Common.Xml.FDTDataTypesSchema.signalType.Output:
                        Value = 0x17;
                        break;
                }

                IndexType = ProfinetIndexType.Specific;
            }
        }

        private class PnioIndexStandard : PnioIndex
        {
            public PnioIndexStandard(Common.Xml.FDTDataTypesSchema.signalType signalType)
            {
                switch (signalType)
                {
                    // Follows the same rule as the specific variant, with 0x8028 for input and
                    // 0x8029 for output.
                    case Common.Xml.FDTDataTypesSchema.signalType.Input:
                        Value = 0x8028;
                        break;
                    case Common.Xml.FDTDataTypesSchema.signalType.Output:
                        Value = 0x8029;
                        break;
                }

                IndexType = ProfinetIndexType.Standard;
            }
        }
    }
}
