/*
 * Builds the body of an endpoint mapper Lookup request: 76 bytes starting at byte 80 of the
 * datagram, with the last field, MaxEntries, ending at byte 156. Each property reads or writes its
 * field at a fixed offset. The constructors fill in referent ids, version fields, the context
 * handle, a limit of one entry per reply and the PNIO interface UUID chosen by device role. The
 * two-argument constructor starts a new lookup; the three-argument one continues an earlier lookup
 * with the handle from its response.
 */
using BelneVel.Dtms.Base.Network;
using System;

namespace BelneVel.Dtms.Profinet.Network.DceRpc.Epm
{
    public class DceRpcEpmLookupRequest: DceRpcEpmDatagram
    {
        public DceRpcEpmInquiryType InquiryType
        {
            get { return (DceRpcEpmInquiryType)ReadUint(80, DceRpcIntDataRepresentation.LittleEndian); }
            set { WriteUint((uint)value, 80, DceRpcIntDataRepresentation.LittleEndian); }
        }

        public UInt32 ObjectReferentId
        {
            get { return ReadUint(84, DceRpcIntDataRepresentation.LittleEndian); }
            set { WriteUint(value , 84, DceRpcIntDataRepresentation.LittleEndian); }
        }

        public Guid ObjectUuid
        {
            get { return ReadUuid(88); }
            set { WriteUuid(value, 88); }
        }

        public UInt32 InterfaceReferentId
        {
            get { return ReadUint(104, DceRpcIntDataRepresentation.LittleEndian); }
            set { WriteUint(value , 104, DceRpcIntDataRepresentation.LittleEndian); }
        }

        public Guid InterfaceUuid
        {
            get { return ReadUuid(108); }
            set { WriteUuid(value, 108); }
        }

        public ushort Major
        {
            get { return ReadUshort(124, DceRpcIntDataRepresentation.LittleEndian); }
            set { WriteUshort(value, 124, DceRpcIntDataRepresentation.LittleEndian); }
        }

        public ushort Minor
        {
            get { return ReadUshort(126, DceRpcIntDataRepresentation.LittleEndian); }
            set { WriteUshort(value, 126); }
        }

        public uint VersionOption
        {
            get { return ReadUint(128, DceRpcIntDataRepresentation.LittleEndian); }
            set { WriteUint(value, 128, DceRpcIntDataRepresentation.LittleEndian); }
        }

        /// <summary>
        /// A 20-byte context handle at offset 132; null or any other length is rejected before
        /// anything is written.
        /// </summary>
        public byte[] Handle
        {
            get { return ReadHandle(132); }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("value");
                }

                if (value.Length != 20)
                {
                    throw new ArgumentException();
                }

                WriteHandle(value, 132);
            }
        }

        public uint MaxEntries
        {
            get { return ReadUint(152, DceRpcIntDataRepresentation.LittleEndian); }
            set { WriteUint(value, 152, DceRpcIntDataRepresentation.LittleEndian); }
        }

       /// <summary>
       /// Passes 20 zero bytes, the nil handle that starts a fresh lookup rather than continuing
       /// one.
       /// </summary>
       public DceRpcEpmLookupRequest(
            Guid activity,DeviceRole deviceRole)
            : this(new byte[20], activity, deviceRole)
        {
       }

        public DceRpcEpmLookupRequest(
            byte[] handle,
            Guid activity,
            DeviceRole deviceRole)
            : base(76, DceRpcPacketType.Request, DceRpcEpmOperations.Lookup, activity)
        {
            // Non-zero referent ids, as NDR uses them, mark the object and interface UUID pointers
            // as present in the request.
            ObjectReferentId = 1;
            InterfaceReferentId = 2;
            VersionOption = 1;

            // A null handle is skipped, which leaves the handle bytes as the base constructor set
            // them.
            if (handle != null)
            {
                Handle = handle;
            }

            // One entry per reply; the broker relies on this when it sends a single continuation
            // lookup with the returned handle.
            MaxEntries = 1;
            Major = 1;

            try
            {
                // Same role-to-UUID mapping as the broker's GetInterfaceUuid: IoSupervisor looks
                // up the controller interface, and unlisted roles look up the device interface.
                switch (deviceRole)
                {
                    case DeviceRole.IoDevice:
                        InterfaceUuid = PnioDeviceUuid;
                        break;

                    case DeviceRole.IoController:
                        InterfaceUuid = PnioControllerUuid;
                        break;

                    case DeviceRole.IoSupervisor:
                        InterfaceUuid = PnioControllerUuid;
                        break;

                    default:
                        InterfaceUuid = PnioDeviceUuid;
                        break;
                }
            }
            catch (ArgumentException)
            {
                InterfaceUuid = PnioControllerUuid;
            }
        }

	}
}
