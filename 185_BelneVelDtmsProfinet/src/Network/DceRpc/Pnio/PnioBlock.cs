/*
 * Wraps PROFINET IO (PNIO) blocks, each held as one byte array starting with a four-byte header:
 * type and length, followed by two version bytes. Every header property reads straight from that
 * array. Parse walks a byte buffer block by block, copies each block including its header into its
 * own array, and wraps it in a subclass picked by block type. Subclasses that build outgoing
 * blocks call the protected constructor to lay down the header. They then write their fields from
 * position 6, using Padding for alignment.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelneVel.Dtms.Common;
namespace BelneVel.Dtms.Profinet.Network.DceRpc.Pnio
{
    public class PnioBlock
    {
        /// <summary>
        /// Takes the array as the block's whole content, header included, so BlockType, BlockLength
        /// and the version properties read its first six bytes.
        /// </summary>
        internal PnioBlock(Byte[] data)
        {
            this.Bytes = data;
        }

        /// <summary>
        /// Allocates blockLength + 4 bytes because the length field does not count the type and
        /// length fields themselves. Writes version 1.0 and leaves the body zeroed for the subclass
        /// to fill from position 6.
        /// </summary>
        protected PnioBlock(PnioBlockType blockType, Int32 blockLength)
        {
            Bytes = new byte[blockLength + 4];
            Int32 bytePos = 0;
            Extensions.WriteUshort(Bytes, ref bytePos, (ushort)blockType);
            Extensions.WriteUshort(Bytes, ref bytePos, (ushort)blockLength);
            Extensions.WriteByte(Bytes, ref bytePos, 1);// BlockVersionHigh
            Extensions.WriteByte(Bytes, ref bytePos, 0);// BlockVersionLow                        
        }
      
        /// <summary>
        /// Counts the bytes after the length field, version bytes included, so the whole block
        /// spans BlockLength + 4 bytes of Bytes.
        /// </summary>
        public UInt16 BlockLength { get { return (Extensions.ReadUshort(Bytes, 2)); } }

        public PnioBlockType BlockType
        {
            get
            {
                return (PnioBlockType)(Extensions.ReadUshort(Bytes, 0));
            }
        }
        public Byte[] Bytes { get; protected set; }

        /// <summary>
        /// True when every bit of the Response flag is set in the type, so request and response
        /// variants of one block share their remaining bits.
        /// </summary>
        public Boolean IsResponse
        {
            get
            {
                return ((BlockType & PnioBlockType.Response) == PnioBlockType.Response);
            }
        }

        public Byte VersionHigh { get { return (Bytes[4]); } }

        public Byte VersionLow { get { return (Bytes[5]); } }

        /// <summary>
        /// A null buffer gives an empty array; parsing stops quietly at a short or truncated block,
        /// returning only the blocks read before it.
        /// </summary>
        internal static PnioBlock[] Parse(Byte[] bytes, Int32 offset)
        {
            if (bytes == null)
            {
                return new PnioBlock[] { };
            }
            List<PnioBlock> blocks = new List<PnioBlock>();
            while (offset < bytes.Length)
            {
                // Fewer than four bytes cannot hold a type and length, so any trailing remainder
                // is ignored.
                if (bytes.Length - offset < 4)
                {
                    break;
                }
                // Reads the type and length big-endian and advances offset past them, so offset
                // now points at the version bytes.
                var type = (PnioBlockType)((UInt16)(bytes[offset++] << 8 | bytes[offset++]));
                UInt16 length = (UInt16)(bytes[offset++] << 8 | bytes[offset++]);
                // The declared length must fit in what remains after the header; otherwise this
                // block and everything after it are dropped.
                if (length > bytes.Length - offset)
                {
                    break;
                }
                Byte[] slice = new Byte[length + 4];
                // Copies from offset - 4 so the slice starts at the type field. For example, a
                // length of 0x0010 gives a 20-byte slice holding the full block.
                System.Array.Copy(bytes, offset - 4, slice, 0, length + 4);
                switch (type)
                {
                    case PnioBlockType.IOReadResHeader:
                        blocks.Add(new ReadHeader(slice));
                        break;
                    case PnioBlockType.IM0:
                        blocks.Add(new IdentificationAndMaintenance0(slice));
                        break;
                    case PnioBlockType.IM1:
                        blocks.Add(new IdentificationAndMaintenance1(slice));
                        break;
                    case PnioBlockType.IM2:
                        blocks.Add(new IdentificationAndMaintenance2(slice));
                        break;
                    case PnioBlockType.IM3:
                        blocks.Add(new IdentificationAndMaintenance3(slice));
                        break;
                    case PnioBlockType.IM4:
                        blocks.Add(new IdentificationAndMaintenance4(slice));
                        break;
                    case PnioBlockType.IM5:
                        blocks.Add(new IdentificationAndMaintenance5(slice));
                        break;
                    case PnioBlockType.IM5Data:
                        blocks.Add(new IdentificationAndMaintenance5Data(slice));
                        break;
                    case PnioBlockType.AssetManagementFullInformation:
                    case PnioBlockType.AssetManagementOnlyHardwareInformation:
                    case PnioBlockType.AssetManagementOnlyFirmwareInformation:
                        blocks.Add(new AssetManagementBlock(slice));
                        break;
                    case PnioBlockType.MultipleBlockHeader:
                        blocks.Add(new MultipleBlock(slice));
                        break;
                    case PnioBlockType.RealIdentificationData:
                        blocks.Add(new RealIdentificationData(slice));
                        break;
                    case PnioBlockType.PDPortDataReal:
                        blocks.Add(new PortDataReal(slice));
                        break;
                    case PnioBlockType.PDInterfaceDataReal:
                        blocks.Add(new PdInterfaceDataReal(slice));
                        break;
                    case PnioBlockType.PDInterfaceMrpDataReal:
                        blocks.Add(new InterfaceMrpData(slice));
                        break;
                    case PnioBlockType.PDPortMrpDataReal:
                        blocks.Add(new PdPortMrpData(slice));
                        break;
                    case PnioBlockType.MediaRedundancyManagerParameters:
                        blocks.Add(new MediaRedundancyManagerParameters(slice));
                        break;
                    case PnioBlockType.MediaRedundancyRingState:
                        blocks.Add(new MediaRedundancyRingState(slice));
                        break;
                    case PnioBlockType.PDPortFODataReal:
                        blocks.Add(new PortFoData(slice));
                        break;
                    case PnioBlockType.ArBlockRes:
                        blocks.Add(new ApplicationRelationBlock(slice));
                        break;
                    case PnioBlockType.Release:
                    case PnioBlockType.IODBlockReqHeader:
                    case PnioBlockType.IODBlockResHeader:
                    case PnioBlockType.Response | PnioBlockType.Release:
                        blocks.Add(new BlockRequest(slice));
                        break;
                    case PnioBlockType.FiberOpticDiagnosisInfo:
                        blocks.Add(new FiberOpticDiagnosisInfo(slice));
                        break;
                    case PnioBlockType.ArData:
                        blocks.Add(new ARData(slice));
                        break;
                    case PnioBlockType.DiagnosisData:
                        blocks.Add(new DiagnosisData(slice));
                        break;
                    case PnioBlockType.ModuleDiffBlock:
                        blocks.Add(new ModuleDiffBlock(slice));
                        break;
                    case PnioBlockType.LogData:
                        blocks.Add(new LogDataBlock(slice));
                        break;
                    case PnioBlockType.SubstituteValue:
                        blocks.Add(new SubstituteValue(slice));
                        break;
                    case PnioBlockType.RecordOutputDataObjectElement:
                        blocks.Add(new RecordOutputDataObjectElement(slice));
                        break;
                    case PnioBlockType.RecordInputDataObjectElement:
                        blocks.Add(new RecordInputDataObjectElement(slice));
                        break;
                    // Unlisted types are still kept as plain PnioBlock, so callers can see their
                    // type and raw bytes.
                    default:
                        blocks.Add(new PnioBlock(slice));
                        break;
                }
                // Skips the body; together with the four header bytes read above, this moves
                // offset to the next block's type field.
                offset += length;
            }
            return blocks.ToArray();
        }

        /// <summary>
        /// Rounds pos up to a multiple of four. With adjust, the rounding is done relative to pos -
        /// 2 and the two bytes are added back. Example: pos 32 with adjust becomes 30, rounds to
        /// 32, and ends at 34; without adjust, 5 becomes 8.
        /// </summary>
        protected static void Padding(ref int pos, bool adjust)
        {
            if (adjust)
            {
                pos -= 2;
            }
            pos = (pos + 3) & ~3;
            if (adjust)
            {
                pos += 2;
            }
        }
    }
}
