/*
 * Describes one signal of a Profinet device: where it sits (slot, subslot and bit offset), its
 * direction, name, data type and bit length, with value limits taken from the data type. Instances
 * are built by SignalGroup and are not changed after construction.
 */
using BelneVel.Dtms.Common.Xml;
using FDTDataTypesSchema = BelneVel.Dtms.Common.Xml.FDTDataTypesSchema;
using BelneVel.Dtms.Profinet.Types;
using BelneVel.Dtms.Profinet.UserInterface.Diagnostics;
using BelneVel.Dtms.Profinet.Xml.Gsdml.Enumerations;
using BelneVel.Dtms.Profinet.Xml.Gsdml.Interfaces;

namespace BelneVel.Dtms.Profinet.SignalProviding
{
    /// <summary>
    /// The definition of a signal read from a Profinet device.
    /// </summary>
    internal class Signal : IDeviceSignal
    {
        /// <summary>
        /// Used for single bits split out of a data item, so the type is fixed to Bit and the
        /// length to 1.
        /// </summary>
        public Signal(SignalLocation signalLocation, string displayName, FDTDataTypesSchema.signalType signalType, int bitOffset)
        {
            SignalLocation = signalLocation;
            DisplayName = displayName;
            SignalType = signalType;
            BitOffset = bitOffset;
            DataType = ProfinetDataType.Bit;
            BitLength = 1;
        }

        /// <summary>
        /// Takes the data type and bit length from the data item, so the caller can advance its bit
        /// position by BitLength.
        /// </summary>
        public Signal(SignalLocation signalLocation, string displayName, FDTDataTypesSchema.signalType signalType, IDataItem dataItem, int bitOffset)
        {
            SignalLocation = signalLocation;
            DisplayName = displayName;
            SignalType = signalType;
            BitOffset = bitOffset;
            DataType = dataItem.GetDataType();
            BitLength = dataItem.GetBitLength();
        }

        #region IDeviceSignal

        public SignalLocation SignalLocation { get; private set; }

        /// <summary>
        /// Counted in bits from the start of this direction's process data within the subslot.
        /// </summary>
        public int BitOffset { get; private set; }

        public int BitLength { get; private set; }

        public ProfinetDataType DataType { get; private set; }

        /// <summary>
        /// Gets the minimum value.
        /// </summary>
        /// <value>
        /// The minimum value.
        /// </value>
        public double MinValue => DataType.GetMinValue();

        /// <summary>
        /// Gets the maximum value.
        /// </summary>
        /// <value>
        /// The maximum value.
        /// </value>
        public double MaxValue => DataType.GetMaxValue();

        public string DisplayName { get; private set; }

        public FDTDataTypesSchema.signalType SignalType { get; private set; }

        #endregion
    }
}
