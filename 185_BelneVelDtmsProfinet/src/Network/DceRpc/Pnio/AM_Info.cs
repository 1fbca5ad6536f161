/*
 * Chooses the decoder for one asset management block by its block type and stores the result.
 * Exactly one of the three properties is set, and the other two stay null.
 */
using System;

namespace BelneVel.Dtms.Profinet.Network.DceRpc.Pnio
{
   /// <summary>1 AM_Info</summary>
    public class AM_Info
    {
        /// <summary>
        /// 1 AM_Info
        /// </summary>
        /// <param name="blockType"> Type of the Info Block:
        /// see <see cref="PnioBlockType"/> </param>
        /// <param name="streamAmInfo">1 AM_Info block information</param>
        public AM_Info( PnioBlockType blockType, byte[] streamAmInfo)
        {
            // Information type
            switch (blockType)
            {
                // For example, a full-information block type leaves AM_FirmwareOnlyInformation and
                // AM_HardwareOnlyInformation null.
                case PnioBlockType.AssetManagementFullInformation:
                    AM_FullInformation = new AM_FullInformation(streamAmInfo);
                    break;

                case PnioBlockType.AssetManagementOnlyFirmwareInformation:
                    AM_FirmwareOnlyInformation =
                        new AM_FirmwareOnlyInformation(streamAmInfo);
                    break;

                case PnioBlockType.AssetManagementOnlyHardwareInformation:
                    AM_HardwareOnlyInformation = new AM_HardwareOnlyInformation(streamAmInfo);
                    break;

                // Any other block type throws NotSupportedException, so callers must either filter
                // block types first or handle that exception.
                default:
                    throw new NotSupportedException($"Not supported subblock mit index {blockType}");
            }
        }

        public AM_FirmwareOnlyInformation AM_FirmwareOnlyInformation { get;}
        public AM_FullInformation AM_FullInformation { get; }
        public AM_HardwareOnlyInformation AM_HardwareOnlyInformation { get; }
    }
}
