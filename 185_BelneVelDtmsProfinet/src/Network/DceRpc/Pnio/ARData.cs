/*
 * Reads and writes the AR list block: a 6-byte lead-in, a 2-byte AR count at offset 6, then each
 * ApplicationRelation packed back to back. The getter parses the entries from Bytes on every call.
 * The setter builds a new array from the first 6 bytes of the old one, the new count and each
 * entry's own Write output. ApplicationRelation.Parse and Write use one fixed field order and
 * share a moving position, so each call starts where the previous entry ended. ByteLength gives
 * the size the setter allocates for each entry.
 */
using System;
using System.Net.NetworkInformation;
using BelneVel.Dtms.Profinet.Network.DceRpc.Pnio.Enumerations;

namespace BelneVel.Dtms.Profinet.Network.DceRpc.Pnio
{
    public class ARData : PnioBlock
    {
        /// <summary>
        /// The count is cached here from offset 6; after that only the ApplicationRelations setter
        /// changes it.
        /// </summary>
        internal ARData(byte[] content) : base(content)
        {
            NumberOfARs = Bytes.ReadUshort(6);
        }

        public ApplicationRelation[] ApplicationRelations
        {
            get
            {
                // The count sits at offset 6 and the entries follow at 8. Parse moves index past
                // each entry it reads. Each get builds new objects, so editing them does not
                // change Bytes until the array is assigned back.
                int index = 6;

                ushort numberOfArs = Bytes.ReadUshort(ref index);

                ApplicationRelation[] result = new ApplicationRelation[numberOfArs];

                for (int i = 0; i < numberOfArs; i++)
                {
                    result[i] = ApplicationRelation.Parse(Bytes, ref index);
                }

                return result;
            }
            set
            {
                #region calculate size of data

                // Six bytes carried over from the current array, plus two for the count, plus each
                // entry's ByteLength. For example, two entries of 97 bytes give 6 + 2 + 194 = 202.
                int lenght = 6 + 2; // with NumberOfARs
                int index = 6;
                foreach (var item in value)
                {
                    lenght += item.ByteLength;
                }

                #endregion

                #region create new byte-array and copy memory block

                byte[] data = new byte[lenght];

                // Only the first 6 bytes of the old array survive. Everything from offset 6 on is
                // rebuilt from value.
                Array.Copy(Bytes, 0, data, 0, index);

                // The cached count is updated before it is written, so the property and the new
                // bytes agree.
                NumberOfARs = (ushort)(value.Length);
                data.WriteUshort(ref index, NumberOfARs);

                foreach (var item in value)
                {
                    // Each Write advances index, so the entries land back to back in the order of
                    // value.
                    item.Write(data, ref index);
                }

                #endregion

                Bytes = data;
            }
        }

        public ushort NumberOfARs { get; private set; }
    }

    public class ApplicationRelation
    {
        public ushort AlarmCrType { get; set; }

        public uint[] Apis { get; set; }

        public uint ArProperties { get; set; }

        public PnioArType ArType { get; set; }

        public Guid ArUuid { get; set; }

        /// <summary>
        /// The setter allocates its buffer from this size before calling Write, so any field added
        /// to Write must also be counted here. For a 5-character station name, an empty parameter
        /// server name, one IOCR and two APIs: 16+2+4+16+5+2+16+6+16+0+2+4+8 = 97.
        /// </summary>
        public int ByteLength
        {
            get
            {
                return 16 +                                             //ARUUID
                       2 +                                              //ARType
                       4 +                                              //ARProperties
                       16 +                                             //CMInitiatorObjectUuid
                       CMInitiatorStationName.Length +                  //CMInitiatorStationName
                       2 +                                              //NumberOfIOCRs
                       IoCrs.Length * 16 +                              //IOCR
                       6 +                                              //AlarmCRType+LocalAlarmReference+RemoteAlarmReference
                       16 +                                             //ParameterServerObjectUuid
                       ParameterServerName.Length +                     //ParameterServerName
                       2 +                                              //NumberOfAPI
                       4 +
                       Apis.Length * 4;                                 //API
            }
        }

        public Guid CMInitiatorObjectUUID { get; set; }

        public string CMInitiatorStationName { get; set; }

        public IOCr[] IoCrs { get; set; }

        public ushort LocalAlarmReference { get; set; }

        public ushort NumberOfIOCRs { get; private set; }

        public string ParameterServerName { get; set; }

        public Guid ParameterServerObjectUuid { get; set; }


        public ushort RemoteAlarmReference { get; set; }

        /// <summary>
        /// Reads the fields in wire order from pos and leaves pos just past this entry, so the
        /// caller can parse the next one from there.
        /// </summary>
        public static ApplicationRelation Parse(byte[] data, ref int pos)
        {
            ApplicationRelation result = new ApplicationRelation();

            result.ArUuid = data.ReadUuid(ref pos);
            result.ArType = (PnioArType)data.ReadUshort(ref pos);
            result.ArProperties = data.ReadUint(ref pos);
            result.CMInitiatorObjectUUID = data.ReadUuid(ref pos);
            result.CMInitiatorStationName = data.ReadString(ref pos, true);

            ushort numberOfIoCrs = data.ReadUshort(ref pos);
            // NumberOfIOCRs is set only here; Write takes the count from IoCrs.Length instead.
            result.NumberOfIOCRs = numberOfIoCrs;
            result.IoCrs = new IOCr[numberOfIoCrs];

            for (int i = 0; i < numberOfIoCrs; i++)
            {
                // Each IOCR takes 2+4+2+2+1+1+2+2 = 16 bytes, which matches the 16 per IOCR in
                // ByteLength.
                IOCr item = new IOCr();

                item.IoCrType = (IOCRType)data.ReadUshort(ref pos);
                item.Properties = data.ReadUint(ref pos);
                item.FrameId = data.ReadUshort(ref pos);
                item.CycleCounter = data.ReadUshort(ref pos);
                item.DataStatus = data.ReadByte(ref pos);
                item.TransferStatus = data.ReadByte(ref pos);
                item.InitiatorUDPRTPort = data.ReadUshort(ref pos);
                item.ResponderUDPRTPort = data.ReadUshort(ref pos);

                result.IoCrs[i] = item;
            }

            result.AlarmCrType = data.ReadUshort(ref pos);
            result.LocalAlarmReference = data.ReadUshort(ref pos);
            result.RemoteAlarmReference = data.ReadUshort(ref pos);

            result.ParameterServerObjectUuid = data.ReadUuid(ref pos);
            result.ParameterServerName = data.ReadString(ref pos, true);

            ushort numberOfApis = data.ReadUshort(ref pos);
            result.Apis = new uint[numberOfApis];

            for (int i = 0; i < numberOfApis; i++)
            {
                result.Apis[i] = data.ReadUint(ref pos);
            }

            return result;
        }

        /// <summary>
        /// Writes the same fields in the same order that Parse reads them. The IOCR and API counts
        /// come from the current array lengths, not from stored counters.
        /// </summary>
        public void Write(byte[] data, ref int pos)
        {
            data.WriteUuid(ref pos, ArUuid);
            data.WriteUshort(ref pos, (ushort)ArType);
            data.WriteUint(ref pos, ArProperties);
            data.WriteUuid(ref pos, CMInitiatorObjectUUID);
            data.WriteString(ref pos, CMInitiatorStationName, true);

            data.WriteUshort(ref pos, (ushort)IoCrs.Length);

            foreach (var item in IoCrs)
            {
                data.WriteUshort(ref pos, (ushort)item.IoCrType);
                data.WriteUint(ref pos, item.Properties);
                data.WriteUshort(ref pos, item.FrameId);
                data.WriteUshort(ref pos, item.CycleCounter);
                data.WriteByte(ref pos, item.DataStatus);
                data.WriteByte(ref pos, item.TransferStatus);
                data.WriteUshort(ref pos, item.InitiatorUDPRTPort);
                data.WriteUshort(ref pos, item.ResponderUDPRTPort);
            }

            data.WriteUshort(ref pos, AlarmCrType);
            data.WriteUshort(ref pos, LocalAlarmReference);
            data.WriteUshort(ref pos, RemoteAlarmReference);

            data.WriteUuid(ref pos, ParameterServerObjectUuid);
            data.WriteString(ref pos, ParameterServerName, true);

            data.WriteUshort(ref pos, (ushort)Apis.Length);

            foreach (var item in Apis)
            {
                data.WriteUint(ref pos, item);
            }
        }
    }
}
