/*
 * Holds the fields of a .saf device header in the order SctlParaSafDeviceHeaderReader reads them,
 * plus the stream position after them; only TimeStamp can be changed after construction.
 */
namespace BelneVel.SafetyConfig.Repositories.ParameterValueRepositories.DataModels
{
    public class SctlParaSafDeviceHeader
    {
        public SctlParaSafDeviceHeader(uint deviceDataLength, uint location, ulong timeStamp, uint parameterCrc, uint mainRevision, uint parameterLength, uint lastBytePosition)
        {
            this.DeviceDataLength = deviceDataLength;
            this.Location = location;
            this.TimeStamp = timeStamp;
            this.ParameterCrc = parameterCrc;
            this.MainRevision = mainRevision;
            this.ParameterLength = parameterLength;
            this.LastBytePosition = lastBytePosition;
        }

        public uint DeviceDataLength { get; }

        /// <summary>
        /// Position just past the header; SctlParaSafContainer passes it on as the start of the
        /// parameter values.
        /// </summary>
        public uint LastBytePosition { get; }

        public uint Location { get; }

        public uint MainRevision { get; }

        public uint ParameterCrc { get; }

        public uint ParameterLength { get; }

        public ulong TimeStamp { get; set; }
    }
}
