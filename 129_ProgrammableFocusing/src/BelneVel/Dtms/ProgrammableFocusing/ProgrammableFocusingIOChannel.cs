/*
 * IO channel whose FDT parameters are built by Initialize from the signal data in the device
 * description. The base class reaches those parameters through the ChannelParameters property. The
 * channel is always visible and never marked safe.
 */
using System;
using System.Xml.Serialization;
using BelneVel.Dtms.Base.Attributes;
using BelneVel.Dtms.Base.Base;
using BelneVel.Dtms.Base.Description;
using BelneVel.Dtms.Base.Enums;
using BelneVel.Dtms.Common.Xml.FDTDataTypesSchema;
using BelneVel.Dtms.Common.Xml.FDTProgrammableFocusingChannelParameterSchema;

namespace BelneVel.Dtms.ProgrammableFocusing
{
    public class ProgrammableFocusingIOChannel : IoChannelBase
    {
        #region Members and Properties

        public override bool Visible
        {
            get { return true; }
        }
        public override bool IsSafe
        {
            get { return false; }
        }

        /// <summary>
        /// The setter casts the value, so any object of a different type throws
        /// InvalidCastException, while null is stored as is. The getter returns null until
        /// Initialize or the setter has run.
        /// </summary>
        protected override IXmlSerializable ChannelParameters
        {
            get { return this.channelParameters; }
            set { this.channelParameters = (FDTProgrammableFocusingChannelParameterRoot)value; }
        }

        /// <summary> The parameters of the channel for serialization </summary>
        private FDTProgrammableFocusingChannelParameterRoot channelParameters;

        #endregion Members and Properties

        /// <summary>
        /// Replaces any earlier parameters completely. The name is taken from DisplayName at the
        /// time of the call, and the date is the local time of the call. Setting
        /// fdt_bitLengthSpecified makes XmlSerializer write the bit length. bitPosition is an
        /// absolute bit offset, computed by the caller from byte and bit offsets.
        /// </summary>
        internal void Initialize(string vendor, string id, signalType signalType, iecDataType dataType, uint bitPosition, uint bitLength)
        {
            channelParameters = new FDTProgrammableFocusingChannelParameterRoot
            {
                FDTChannelType = new FDTChannelType
                {
                    fdt_VersionInformation = new VersionInformation
                    {
                        name = base.DisplayName,
                        vendor = vendor,
                        date = DateTime.Now,
                        descriptor = string.Empty
                    }
                },
                FDTChannel = new FDTChannel
                {
                    fdt_id = id,
                    fdt_signalType = signalType,
                    fdt_bitLength = bitLength,
                    fdt_bitLengthSpecified = true,
                    bitPosition = bitPosition,
                    iecDataType = dataType,
                    frameApplicationTag = string.Empty,
                    protectedByChannelAssignment = false,
                }
            };
        }
    }
}
