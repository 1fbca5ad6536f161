using BelneVel.Dtms.Base.Base;
using BelneVel.Dtms.Common;
using BelneVel.Dtms.Common.Xml.FDTEtherCatEniChannelParameterSchema;
using BelneVel.Dtms.Common.Xml.FDTDataTypesSchema;
using System;

namespace BelneVel.Dtms.EtherCatEni
{
    //
    // Type:
    // BelneVel.Dtms.EtherCatEni.EtherCatEniIOChannel
    //
    // Description:
    // This class represents the EtherCat FDT/DTM-IOChannel.
    // 
    public class EtherCatEniIOChannel : IoChannelBase
    {
        /// <summary>
        /// Built by Initialize; until then ChannelParameters returns null.
        /// </summary>
        private BelneVel.Dtms.Common.Xml.FDTEtherCatEniChannelParameterSchema.FDTEtherCatEniChannelParameterRoot channelParameters;

        //
        // Member:
        // BelneVel.Dtms.EtherCatEni.EtherCatEniIOChannel.BitLength [Property]
        //
        // Description:
        // Returns the bit length.
        //
        // 
        // Type:
        // [C#/VB]UInt32
        //
        public uint BitLength
        {
            // Width of the value in bits, taken from the network file or an array element share.
            get;
            private set;
        }

        //
        // Member:
        // BelneVel.Dtms.EtherCatEni.EtherCatEniIOChannel.BitPosition [Property]
        //
        // Description:
        // Returns the bit position.
        //
        // 
        // Type:
        // [C#/VB]UInt32
        //
        public uint BitPosition
        {
            // Bit offset in the combined process image; outputs already include the 12368-bit
            // shift.
            get;
            private set;
        }

        //
        // Member:
        // BelneVel.Dtms.EtherCatEni.EtherCatEniIOChannel.CalibrationFactor [Property]
        //
        // Description:
        // Returns the calibration factor.
        //
        // 
        // Type:
        // [C#/VB]UInt64
        //
        public UInt64 CalibrationFactor
        {
            get;
            private set;
        }

        //
        // Member:
        // BelneVel.Dtms.EtherCatEni.EtherCatEniIOChannel.DataType [Property]
        //
        // Description:
        // Returns the data type.
        //
        // 
        // Type:
        // [C#/VB]BelneVel.Dtms.Common.Xml.FDTEtherCatEniChannelParameterSchema.iecDataType
        //
        public iecDataType DataType
        {
            get;
            private set;
        }

        //
        // Member:
        // BelneVel.Dtms.EtherCatEni.EtherCatEniIOChannel.Id [Property]
        //
        // Description:
        // Returns the Id.
        //
        public string Id
        {
            get;
            private set;
        }

        //
        // Member:
        // BelneVel.Dtms.EtherCatEni.EtherCatEniIOChannel.SignalType [Property]
        //
        // Description:
        // Returns the signal type.
        //
        public signalType SignalType
        {
            get;
            private set;
        }

        //
        // Member:
        // BelneVel.Dtms.EtherCatEni.EtherCatEniIOChannel.Visible [Property][Override]
        //
        // Description:
        // Returns true if the channel can be mapped to the field, otherwise false.
        //
        public override bool Visible
        {
            get { return true; }

        }

        //
        // Member:
        // BelneVel.Dtms.EtherCatEni.EtherCatEniIOChannel.IsSafe [Property][Override]
        //
        // Description:
        // Returns true if the channel can send/receive "safe" data.
        //
        public override bool IsSafe
        {
            get { return false; }
        }



        //
        // Member:
        // BelneVel.Dtms.EtherCatEni.EtherCatEniIOChannel.ChannelParameters [Property][Override]
        //
        // Description:
        // Gets or sets the channel parameters.
        // 
        protected override System.Xml.Serialization.IXmlSerializable ChannelParameters
        {
            get
            {
                return channelParameters;
            }
            set
            {
                // A parameter object of any other type makes this cast throw InvalidCastException.
                channelParameters = (BelneVel.Dtms.Common.Xml.FDTEtherCatEniChannelParameterSchema.FDTEtherCatEniChannelParameterRoot)value;
            }
        }

        /// <summary>
        /// Must be called right after CreateChannel; it replaces all channel parameters and stamps
        /// them with the current time.
        /// </summary>
        internal void Initialize(string vendor, string id, signalType signalType, iecDataType dataType, uint bitPosition, uint bitLength)
        {
            Id = id;
            SignalType = signalType;
            DataType = dataType;
            BitPosition = bitPosition;
            BitLength = bitLength;
            channelParameters = new BelneVel.Dtms.Common.Xml.FDTEtherCatEniChannelParameterSchema.FDTEtherCatEniChannelParameterRoot()
            {
                FDTChannelType = new BelneVel.Dtms.Common.Xml.FDTEtherCatEniChannelParameterSchema.FDTChannelType()
                {
                    fdt_VersionInformation = new BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.VersionInformation()
                    {
                        name = DisplayName,
                        vendor = vendor,
                        date = DateTime.Now,
                        descriptor = string.Empty
                    }
                },
                FDTChannel = new BelneVel.Dtms.Common.Xml.FDTEtherCatEniChannelParameterSchema.FDTChannel()
                {
                    fdt_id = id,
                    fdt_signalType = signalType,
                    fdt_bitLength = bitLength,
                    fdt_bitLengthSpecified = true,
                    bitPosition = bitPosition,
                    iecDataType = dataType,
                    frameApplicationTag = string.Empty,
                    protectedByChannelAssignment = false
                },
            };
        }
    }
}
