/*
 * Decodes a full asset management block from a byte array at fixed offsets: the unique identifier,
 * the 16-byte location and the 64-byte annotation, read in that order by the constructor.
 */
using System;

namespace BelneVel.Dtms.Profinet.Network.DceRpc.Pnio
{
    /// <summary>1 block with AM_Full_Information</summary>
    public class AM_FullInformation
    {
        /// <summary>
        /// 1 block with AM_Full_Information
        /// </summary>
        /// <param name="streamAmInfo">1 AM_Full_Information block information</param>
        internal AM_FullInformation(byte[] streamAmInfo)
        {

            // Bytes 0 to 15 hold the identifier; the location follows in bytes 16 to 31.
            IM_UniqueIdentifier = streamAmInfo.ReadUuid(0);

            // The AM_Location
            AM_Location = new AM_Location(streamAmInfo.ReadByteArray(
                16,
                16));

            // The annotation occupies bytes 32 to 95, so the array needs at least 96 bytes for
            // this read.
            IM_Annotation = streamAmInfo.ReadString(
                32, 64, true);
        }        

        /// <summary>
        /// Format: station.slot.subslot
        /// </summary>
        public AM_Location AM_Location { get; }

        /// <summary>
        /// Format: Vx.yy.zz
        /// </summary>
        public string AM_SoftwareRevision { get; }
        
        /// <summary>
        /// e.g. BF2x0m optical fiber connection test kit with parameter server, 10 Mbits
        /// maximum 64 bytes.
        /// </summary>
        public string IM_Annotation { get; }

        /// <summary> e.g. 6GK5894-0GA00-0AA2</summary>
        public string IM_OrderID { get; }

        /// <summary> e.g. 54f2b94d-5f4b-4fb2-a9cf-caa7f249084b </summary>
        public Guid IM_UniqueIdentifier { get; }
    }
}
