/*
 * Gives field access to a diagnosis block at fixed offsets: Api at 6, SlotNumber at 10,
 * SubslotNumber at 12, ChannelNumber at 14, channel properties at 16, the user-structure
 * identifier at 18 and user data from 20. Most setters write straight into Bytes. The identifier
 * decides whether the user data is read as ChannelDiagnosis or ExtChannelDiagnosis entries; the
 * other of the two views returns null.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace BelneVel.Dtms.Profinet.Network.DceRpc.Pnio
{
    public class DiagnosisData : PnioBlock
    {
        private ChannelProperties channelProperties;

        private IList<UserStructure> userStructures;

        internal DiagnosisData(byte[] data)
            : base(data)
        {
            // The properties object is built once here. Later writes to offsets 16 and 17 only go
            // through the ChannelProperties setter, which keeps this field and the bytes in step.
            channelProperties = new ChannelProperties(Bytes.ReadByteArray(16, 2));
        }

        public uint Api
        {
            get
            {
                return Bytes.ReadUint(6);
            }
            set
            {
                Bytes.WriteUint(6, value);
            }
        }

        public ushort ChannelNumber
        {
            get
            {
                return Bytes.ReadUshort(14);
            }
            set
            {
                Bytes.WriteUshort(14, value);
            }
        }

        public ChannelProperties ChannelProperties
        {
            get
            {
                return channelProperties;
            }
            set
            {
                channelProperties = value;
                // Stores the object and copies its two bytes into offset 16, so the field and
                // Bytes agree.
                Bytes.WriteByteArray(16, value.Write());
            }
        }

        public string Location
        {
            get
            {
                const int offsetPort = 32768;
                const int offsetPortMax = 36864;

                // Subslots strictly between 32768 and 36864 on slot 0 are shown as ports. For
                // example, subslot 32769 gives "port-001", while 32768 itself falls through to the
                // next cases.
                if (SlotNumber == 0 && SubslotNumber > offsetPort && SubslotNumber < offsetPortMax)
                {
                    return string.Format(CultureInfo.InvariantCulture, "port-{0,3:D3}", SubslotNumber - offsetPort);
                }
                if (SubslotNumber == 0)
                {
                    // Subslot 0 names the whole slot; for example, slot 3 gives "slot 3".
                    return string.Format(CultureInfo.InvariantCulture, "slot {0:D}", SlotNumber);
                }
                // Any other pair gives both numbers; for example, slot 1 and subslot 2 give
                // "channel 1.2".
                return string.Format("channel {0:D}.{1:D}", SlotNumber, SubslotNumber);
            }
        }

        public ushort SlotNumber
        {
            get
            {
                return Bytes.ReadUshort(10);
            }
            set
            {
                Bytes.WriteUshort(10, value);
            }
        }

        public ushort SubslotNumber
        {
            get
            {
                return Bytes.ReadUshort(12);
            }
            set
            {
                Bytes.WriteUshort(12, value);
            }
        }

        public IList<UserStructure> UserStructures
        {
            get
            {
                if (userStructures == null)
                {
                    // Parsed from offset 20 on first access and kept. It is not rebuilt if Bytes
                    // changes later.
                    userStructures = UserStructure.Parse(Bytes, UserStructureIdentifier, 20);
                }
                return userStructures;
            }
        }

        public IList<ChannelDiagnosisData> ChannelDiagnosis
        {
            get
            {
                if (UserStructureIdentifier == UserStructureIdentifier.ChannelDiagnosis)
                {
                    // Returns a new list on each call. When the identifier is anything else, the
                    // getter returns null rather than an empty list.
                    return UserStructures.Cast<ChannelDiagnosisData>().ToList();
                }

                return null;
            }
            
        }

        public IList<ExtChannelDiagnosis> ExtChannelDiagnosis
        {
            get
            {
                if (UserStructureIdentifier == UserStructureIdentifier.ExtChannelDiagnosis)
                {
                    return UserStructures.Cast<ExtChannelDiagnosis>().ToList();
                }

                return null;
            }
        }

        public UserStructureIdentifier UserStructureIdentifier
        {
            get
            {
                return (UserStructureIdentifier) Bytes.ReadUshort(18);
            }
        }
    }
}
