/*
 * Holds one 14-byte submodule description. It stores the subslot number, ident number, a
 * properties word, the data direction, the data length and two single-byte lengths, each at a
 * fixed offset that a property reads back. One constructor encodes these fields for sending,
 * choosing the properties word from the direction and length. The other takes 14 bytes from a
 * received buffer at a given offset.
 */
using System;
using BelneVel.Dtms.Common;

namespace BelneVel.Dtms.Profinet.Network.DceRpc.Pnio
{
    public class Submodule
    {
        #region properties
        public byte[] Bytes { get; private set; }

        public UInt16 SubslotNumber
        {
            get
            {
                return (Extensions.ReadUshort(Bytes, 0));
            }
        }

        public UInt32 IdentNumber
        {
            get
            {
                return (Extensions.ReadUint(Bytes, 2));
            }
        }
        public UInt16 Properties
        {
            get
            {
                return (Extensions.ReadUshort(Bytes, 6));
            }
        }

        public PnioDataDescription DataDescription
        {
            get
            {
                return (PnioDataDescription)(Extensions.ReadUshort(Bytes, 8));
            }
        }
        public UInt16 DataLength
        {
            get
            {
                return Extensions.ReadUshort(Bytes, 10);
            }
        }
        public Byte CsLength
        {
            get
            {
                return Bytes[12];
            }
        }
        public Byte PsLength
        {
            get
            {
                return Bytes[13];
            }
        }
        #endregion

        #region ctr
        /// <summary>
        /// Writes, in order, subslot (0–1), ident number (2–5), properties (6–7), data description
        /// (8–9), data length (10–11), CsLength (12) and PsLength (13).
        /// </summary>
        internal Submodule(UInt16 subslotNumber, UInt32 identNumber, PnioDataDescription dataDescription, UInt16 dataLength, byte csLength, byte psLength)
        {
            const ushort SubmodulePropertiesType = 0x01;
            const ushort SubmodulePropertiesTypeNoData = 0;

            Bytes = new byte[14];
            int pos = 0;
            Extensions.WriteUshort(Bytes, ref pos, subslotNumber);
            Extensions.WriteUint(Bytes, ref pos, identNumber);
            // With zero data length the properties word is 0 whatever the direction, so no
            // exception is thrown for other descriptions in that case.
            if (dataLength == 0)
            {
                Extensions.WriteUshort(Bytes, ref pos, SubmodulePropertiesTypeNoData);
            }
            else
            {
                // Input gives properties 1 and Output gives 2; any other description with nonzero
                // length throws before the remaining fields are written.
                switch (dataDescription)
                {
                    case PnioDataDescription.Input:
                        Extensions.WriteUshort(Bytes, ref pos, SubmodulePropertiesType); //Submodule Properties
                        break;
                    case PnioDataDescription.Output:
                        Extensions.WriteUshort(Bytes, ref pos, 0x0002); //Submodule Properties
                        break;
                    default:
                        throw new InvalidOperationException();
                }
            }
            Extensions.WriteUshort(Bytes, ref pos, (ushort)dataDescription);
            Extensions.WriteUshort(Bytes, ref pos, dataLength); // Data Length, DataLength
            Extensions.WriteByte(Bytes, ref pos, csLength);
            Extensions.WriteByte(Bytes, ref pos, psLength);
        }

        /// <summary>
        /// Reads exactly 14 bytes starting at offset, so the caller must supply a buffer with at
        /// least offset + 14 bytes.
        /// </summary>
        internal Submodule(Byte[] data, Int32 offset)
        {
            Bytes = Extensions.ReadByteArray(data, offset, 14);
        }

        #endregion
    }
}
