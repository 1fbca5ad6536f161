/*
 * One byte-wide Profibus I/O channel, created and initialized by the extension method that
 * rebuilds the DTM's channels. Initialize fills its FDT channel parameter structure with the id,
 * signal direction and bit offset, then marks the channel visible. Until Initialize runs, Visible
 * reports false and ChannelParameters returns null.
 */
using System;
using System.Xml.Serialization;
using BelneVel.Dtms.Base.Base;
using BelneVel.Dtms.Common.Xml;
using BelneVel.Dtms.ProfibusCP5614A2.Xml;

namespace BelneVel.Dtms.ProfibusCP5614A2
{
    internal class ProfibusIOChannel : IoChannelBase
    {
        #region Fields

        private FDTProfibusChannelParameterSchema.FDTProfibusChannelParameterRoot channelParameters;

        private bool visible;

        #endregion

        #region Properties

        public override bool Visible
        {
            get { return visible; }
        }


        /// <summary>
        /// The channel always reports itself as not safe, whatever its parameters.
        /// </summary>
        public override bool IsSafe
        {
            get { return false; }
        }


        protected override IXmlSerializable ChannelParameters
        {
            get
            {
                return channelParameters;
            }
            set
            {
                // The cast means that assigning any other IXmlSerializable type throws
                // InvalidCastException, while null is stored as is.
                channelParameters = (FDTProfibusChannelParameterSchema.FDTProfibusChannelParameterRoot)value;
            }
        }

        #endregion

        #region Methods

        internal void Initialize(string id, FDTDataTypesSchema.signalType signalType, uint bitPosition)
        {
            // Replaces any previous parameters with a fresh structure. The DP address covers 8
            // bits starting at bitPosition, for example 16 for the third byte. The version block
            // records DisplayName and the current time, and the data type is always a byte.
            this.channelParameters = new FDTProfibusChannelParameterSchema.FDTProfibusChannelParameterRoot()
            {
                FDTChannelType = new FDTProfibusChannelParameterSchema.FDTChannelType()
                {
                    fdt_VersionInformation = new FDTDataTypesSchema.VersionInformation()
                    {
                        name = this.DisplayName,
                        vendor = "Example Automation Ltd",
                        date = DateTime.Now,
                        descriptor = string.Empty
                    }
                },
                FDTChannel = new FDTProfibusChannelParameterSchema.FDTChannel()
                {
                    fdt_tag = string.Empty,
                    fdt_id = id,
                    fdt_dataType = FDTDataTypesSchema.dataType.dataTypeByte,
                    fdt_signalType = signalType,
                    protectedByChannelAssignment = false,
                    frameApplicationTag = string.Empty,

                    DpAddress = new FDTProfibusChannelParameterSchema.DpAddress()
                    {
                        bitLength = 8,
                        bitPosition = bitPosition
                    }
                }
            };

            // Visibility is set only after the parameters exist, so a visible channel never
            // exposes null parameters.
            this.visible = true;
        }

        #endregion
    }
}
