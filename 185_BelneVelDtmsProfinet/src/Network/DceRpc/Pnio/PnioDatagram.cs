/*
 * Wraps a DCE/RPC datagram that carries PNIO blocks. Five 4-byte argument fields sit at offsets 80
 * to 99, and blocks are packed from offset 100. The private constructor sizes the datagram from
 * its blocks, fills the argument fields, then copies in the block bytes. Readers parse blocks from
 * offset 100 again on each get. The four error fields and ArgsMaximum share bytes 80 to 83, so
 * writing one overwrites the other.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using BelneVel.Dtms.Common;

namespace BelneVel.Dtms.Profinet.Network.DceRpc.Pnio
{
	public class PnioDatagram : DceRpcDatagram
	{
		internal const uint DefaultArgsMax = 4160; /* acc. to spec */


		public PnioErrorType ErrorType
		{
			get { return (PnioErrorType)Bytes[83]; }
			set { Bytes[83] = (byte)value; }
		}

		public PnioErrorDecode ErrorDecode
		{
			get { return (PnioErrorDecode)Bytes[82]; }
			set { Bytes[82] = (byte)value; }
		}

		public PnioErrorCode ErrorCode
		{
			get { return (PnioErrorCode)Bytes[81]; }
			set { Bytes[81] = (byte)value; }
		}

		public PnioExtendedErrorCode ExtendedErrorCode
		{
			// The extended code is the code at 81 (high byte) and byte 80 (low byte) as a 16-bit value.
			get { return (PnioExtendedErrorCode)ReadUshort(80, DceRpcIntDataRepresentation.LittleEndian); }
			set { WriteUshort((ushort)value, 80, DceRpcIntDataRepresentation.LittleEndian); }
		}

		public uint ArgsMaximum
		{
			get { return ReadUint(80, DceRpcIntDataRepresentation.BigEndian); }
			set { WriteUint(value, 80, DceRpcIntDataRepresentation.BigEndian); }
		}

		public uint ArgsLength
		{
			get { return ReadUint(84, DceRpcIntDataRepresentation.BigEndian); }
			set { WriteUint(value, 84, DceRpcIntDataRepresentation.BigEndian); }
		}

		public uint ArrayMaximumCount
		{
			get { return ReadUint(88, DceRpcIntDataRepresentation.BigEndian); }
			set { WriteUint(value, 88, DceRpcIntDataRepresentation.BigEndian); }
		}

		public uint ArrayOffset
		{
			get { return ReadUint(92, DceRpcIntDataRepresentation.BigEndian); }
			set { WriteUint(value, 92, DceRpcIntDataRepresentation.BigEndian); }
		}

		public uint ArrayActualCount
		{
			get { return ReadUint(96, DceRpcIntDataRepresentation.BigEndian); }
			set { WriteUint(value, 96, DceRpcIntDataRepresentation.BigEndian); }
		}

		public PnioBlock[] Blocks
		{
			// Parses anew on each get; no result is cached.
			get { return Network.DceRpc.Pnio.PnioBlock.Parse(Bytes, 100); }
			private set
			{
				// Blocks are copied back to back with no gaps. Example: blocks of 12 and 40 bytes
				// land at 100 and 112.
				int startIndex = 100;
				foreach (var pnioBlock in value)
				{
					pnioBlock.Bytes.CopyTo(Bytes, startIndex);
					startIndex += pnioBlock.Bytes.Length;
				}
			}
		}

		public PnioOperations Operation
		{
			get { return (PnioOperations)base.OperationNumber; }
			set { base.OperationNumber = (ushort)value; }
		}

		public PnioDatagram(byte[] data)
			: base(data)
		{
		}

		[SuppressMessage("ReSharper", "PossibleLossOfFraction")]
		private PnioDatagram(Guid objectUuid, DceRpcPacketType packetType, PnioOperations operation,
			PnioBlock[] blocks, Guid activity, Guid InterfaceUuid)
			: base(ComputeDatagramLength(blocks), packetType, objectUuid,
				InterfaceUuid, (ushort)operation, activity)
		{
			// ArgsLength is the total of the block bytes: blocks of 12 and 40 bytes give a length
			// of 72, minus 20, so 52; ArrayActualCount takes the same value.
			ArgsLength = (uint)(ComputeDatagramLength(blocks) - 20);
			ArgsMaximum = DefaultArgsMax;
			ArrayMaximumCount = DefaultArgsMax;
			ArrayOffset = 0;
			ArrayActualCount = ArgsLength;

			Blocks = blocks;
		}

		/// <summary>
		/// Wraps the single block in an array and hands off to the private constructor.
		/// </summary>
		[SuppressMessage("ReSharper", "PossibleLossOfFraction")]
		public PnioDatagram(Guid objectUuid, DceRpcPacketType packetType, PnioOperations operation, PnioBlock block,
			Guid activity, Guid InterfaceUuid)
			: this(objectUuid, packetType, operation, new PnioBlock[] { block }, activity, InterfaceUuid)
		{
		}

		private static int ComputeDatagramLength(PnioBlock[] blocks)
		{
			// The 20 covers the five 4-byte argument fields that come before the blocks.
			int length = 20;
			foreach (var pnioBlock in blocks)
			{
				length += pnioBlock.Bytes.Length;
			}
			return length;
		}

		private static PnioBlockType ToBlockType(DceRpcPacketType packetType, PnioOperations operation)
		{
			// Read and ReadImplicit requests map to the read request header, Connect requests to
			// the alarm CR request block, and Read or ReadImplicit responses to the read response
			// header; any other combination throws ArgumentException.
			switch (packetType)
			{
				case DceRpcPacketType.Request:
					switch (operation)
					{
						case PnioOperations.Read:
						case PnioOperations.ReadImplicit:
							return PnioBlockType.IODReadReqHeader;
						case PnioOperations.Connect:
							return PnioBlockType.AlarmCRBlockReq;
						default:
							break;
					}
					break;
				case DceRpcPacketType.Response:
					if (operation == PnioOperations.Read || operation == PnioOperations.ReadImplicit)
						return PnioBlockType.IOReadResHeader;
					break;
				default:
					break;
			}

			throw new ArgumentException();
		}

		internal byte[] GetData()
		{
			// Returns everything from offset 100 to the end, the raw block area without parsing.
			return Bytes.ReadByteArray(100, Bytes.Length - 100);
		}
	}
}
