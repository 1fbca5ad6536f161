/*
 * Represents one process data channel of an ArcLink device as FDT channel parameters. The device
 * DTM creates each channel through its channel collection, giving it a display name, and then
 * calls Initialize with the vendor, id, signal direction, data type and bit range. Initialize
 * replaces ChannelParameters with a new parameter root built from those values.
 */
using System.Xml.Serialization;
using BelneVel.Dtms.Base.Base;
using BelneVel.Dtms.Common.Xml.FDTArcLinkChannelParameterSchema;
using BelneVel.Dtms.Common.Xml.FDTDataTypesSchema;

namespace BelneVel.Dtms.ArcLink
{
    /// <summary>
    /// Implementation that represents an ArcLink process data channel.
    /// </summary>
    public class ArcLinkIOChannel : IoChannelBase
    {
        public override bool IsSafe
        {
            get { return false; }
        }

        public override bool Visible
        {
            get { return true; }
        }

        /// <summary>
        /// Replaced as a whole on each Initialize call rather than updated field by field.
        /// </summary>
        protected override IXmlSerializable ChannelParameters { get; set; }

        public void Initialize(
            string vendor,
            string id,
            signalType signalType,
            iecDataType dataType,
            uint bitPosition,
            uint bitLength)
        {
            // The version name is read from DisplayName, so the display name must be set before
            // this call. The date is the time of the call, so calling Initialize again changes it.
            this.ChannelParameters = new FDTArcLinkChannelParameterRoot()
            {
                FDTChannelType = new FDTChannelType()
                {
                    fdt_VersionInformation = new VersionInformation()
                    {
                        name = DisplayName,
                        vendor = vendor,
                        date = System.DateTime.Now,
                        descriptor = string.Empty,
                    },
                },
               
                FDTChannel = new FDTChannel()
                {
                    fdt_id = id,
                    fdt_signalType = signalType,
                    fdt_bitLength = bitLength,
                    fdt_bitLengthSpecified = true,
                    bitPosition = bitPosition,
                    iecDataType = dataType,
                    frameApplicationTag = string.Empty,
                    protectedByChannelAssignment = false,
                },
            };
        }
    }
}
