/*
 * Parses an endpoint mapper Lookup reply: a 20-byte context handle at byte 80, the entry-group
 * count at byte 100, the groups from byte 104 onward, and a four-byte return code at the very end.
 * EntriesList walks the packet in order. ReadEntries reads a group's header and its entries,
 * ReadEntry reads an entry's annotation and tower, and ReadFloor turns each tower floor into a
 * typed object. Offsets advance by each parsed object's ByteLength, so those lengths must match
 * the wire layout exactly. Nothing is cached: every EntriesList access, including those inside
 * ContainsPnioFloor, parses the bytes again.
 */
using System;

namespace BelneVel.Dtms.Profinet.Network.DceRpc.Epm
{
    public class DceRpcEpmLookupResponse : DceRpcEpmDatagram
    {
        internal DceRpcEpmLookupResponse(byte[] data) : base(data)
        {
        }
        public byte[] Handle
        {
            get { return ReadHandle(80); }
            set
            {
                if (value==null)
                {
                    throw new ArgumentNullException("value");
                }
                if (value.Length !=20)
                {
                    throw new ArgumentException();
                }
                WriteHandle(value, 80);
            }
        }

        /// <summary>
        /// Before allocating, the group count is bounded by the remaining bytes divided by the
        /// 12-byte minimum group size. A 200-byte reply allows at most (200 - 104) / 12 = 8 groups,
        /// and a larger count throws InvalidOperationException instead of allocating a huge array.
        /// </summary>
        public DceRpcEpmEntries[] EntriesList
        {
            get
            {
                var entriesCount = ReadUint(100, IntDataRepresentation);
                var offset = 104;
                if (entriesCount > (Bytes.Length - offset) / MinEntriesByteLength)
                {
                    throw new InvalidOperationException();
                }
                var entries = new DceRpcEpmEntries[entriesCount];
                for (var i = 0; i < entriesCount; i++) 
                {
                    var dceRpcEpmEntries = ReadEntries(offset);
                    entries[i] = dceRpcEpmEntries;
                    offset += dceRpcEpmEntries.ByteLength;
                }
                return entries;
            }
        }
        /// <summary>
        /// Always the last four bytes of the packet, little-endian, wherever the entries end.
        /// </summary>
        public uint ReturnCode
        {
            get { return ReadUint(Bytes.Length - 4, DceRpcIntDataRepresentation.LittleEndian); }
            set { WriteUint(value, Bytes.Length - 4, DceRpcIntDataRepresentation.LittleEndian); }
        }

        /// <summary>
        /// Smallest possible group is three 4-byte counters with no entries, and smallest entry is
        /// its 36 fixed bytes; both serve only as upper bounds on counts read from the wire.
        /// </summary>
        private const int MinEntriesByteLength = 12;
        private const int MinEntryByteLength = 36;

        /// <summary>
        /// Reads the max count, offset and actual count, then the entries. The actual count is
        /// bounded the same way as in EntriesList, so 120 bytes left after the header allow at most
        /// 3 entries.
        /// </summary>
        private DceRpcEpmEntries ReadEntries(int offset)
        {
            var maxCount = ReadUint(offset);
            offset += 4;

            var entriesOffset = ReadUint(offset);
            offset += 4;

            var entryCount = ReadUint(offset);
            offset += 4;

            if (entryCount > (Bytes.Length - offset) / MinEntryByteLength)
            {
                throw new InvalidOperationException();
            }
                       
            var entries  = new DceRpcEpmEntry[entryCount];
            for (var i = 0; i < entryCount; i++)
            {
                var dceRpcEpmEntry = ReadEntry(offset);
                entries[i] = dceRpcEpmEntry;
                offset += dceRpcEpmEntry.ByteLength;
            }
                             
            return new DceRpcEpmEntries(maxCount, entriesOffset, entries);
        }

        /// <summary>
        /// Entry layout: a 16-byte object UUID, the referent id, the annotation offset and length,
        /// the annotation padded to a multiple of four, the tower length twice, then the tower
        /// itself.
        /// </summary>
        private DceRpcEpmEntry ReadEntry(int offset)
        {
          
            var objectUuid = ReadUuid(offset);
            offset += 16;

            var referentId = ReadUint(offset);
            offset += 4;

            var annotationOffset = ReadUint(offset);
            offset += 4;

            var annotationLength = ReadUint(offset);
            offset += 4;

            var annotation = ReadString(offset, (int)annotationLength);
            // Pads to a four-byte boundary: a 5-byte annotation advances 5 + 3 = 8 bytes, and an
            // 8-byte annotation advances exactly 8.
            offset += (int)annotationLength + (4 - (int)annotationLength % 4) % 4;

            var length = ReadUint(offset);
            offset += 4;

            var floorLength = ReadUint(offset);
            offset += 4;

            // The floor count is the start of the tower and is included in length, which
            // DceRpcEpmEntry.ByteLength uses to step past the whole tower.
            int count = ReadUshort( offset, DceRpcIntDataRepresentation.LittleEndian);
            offset += 2;

            var floor = new DceRpcEpmFloor[count];
            for (var i = 0; i < count; i++)
            {
                var dceRpcEpmFloor = ReadFloor(offset);
                offset += dceRpcEpmFloor.ByteLength;
                floor[i] = dceRpcEpmFloor;
            }


            // The two tower length fields must agree, otherwise the whole reply is rejected; this
            // check runs only after the floors have been parsed.
            if (length != floorLength)
            {
                throw new InvalidOperationException();
            }

            return new DceRpcEpmEntry
            {
                Annotation = annotation,
                AnnotationLength = annotationLength,
                AnnotationOffset = annotationOffset,
                Floor = floor,
                Length = length,
                ObjectUuid = objectUuid,
                ReferentId = referentId
            };
        }

        /// <summary>
        /// Floor layout: a two-byte LHS length, the LHS starting with the protocol byte, a two-byte
        /// RHS length, then the RHS. An IP floor takes 2 + 1 + 2 + 4 = 9 bytes, which matches
        /// DceRpcEpmFloor.ByteLength.
        /// </summary>
        private DceRpcEpmFloor ReadFloor(int offset)
        {
            var lhsLength = ReadUshort(offset, DceRpcIntDataRepresentation.LittleEndian);
            offset += 2;

            // offset now points at the protocol byte, the first byte of the LHS.
            var protocol = (DceRpcEpmFloorProtocol)Bytes[offset];

            var rhsLength = ReadUshort(
                offset + lhsLength, DceRpcIntDataRepresentation.LittleEndian );

            var rhsOffset = offset + lhsLength + 2;

            switch(protocol)
            {
                // The connectionless version and the UDP port are read big-endian; the versions in
                // UUID floors are read little-endian.
                case DceRpcEpmFloorProtocol.Connectionless:
                    return new DceRpcEpmConnectionlessProtocolFloor
                    {
                        VersionMinor = ReadUshort(rhsOffset,DceRpcIntDataRepresentation.BigEndian)
                    };
                case DceRpcEpmFloorProtocol.Ip:
                    return new DceRpcEpmIpFloor
                    {
                        IP = ReadIp(rhsOffset)
                    };
                case DceRpcEpmFloorProtocol.Udp:
                    return new DceRpcEpmUdpPortFloor
                    {
                        Port = ReadUshort(rhsOffset, DceRpcIntDataRepresentation.BigEndian)
                    };

                case DceRpcEpmFloorProtocol.Uuid:
                    // The UUID follows the protocol byte inside the LHS, hence offset + 1.
                    var lhsUuid = ReadUuid(offset + 1, DceRpcIntDataRepresentation.LittleEndian );
                    

                    // Both the device and the controller interface UUIDs produce a
                    // DceRpcEpmPnioFloor, the type ContainsPnioFloor looks for.
                    if(lhsUuid.Equals(DceRpcDatagram.PnioDeviceUuid)
                        || lhsUuid.Equals(DceRpcDatagram.PnioControllerUuid))
                    {
                        return new DceRpcEpmPnioFloor
                        {
                            VersionMinor = ReadUshort(rhsOffset, DceRpcIntDataRepresentation.LittleEndian)
                        };
                    }

                    if(lhsUuid.Equals(DceRpcDatagram.Version11NetworkDataRepresentationProtocolUuid))
                    {
                        return new DceRpcEpmNetworkDataRepresentationV11Floor
                        {
                            VersionMinor = ReadUshort(rhsOffset, DceRpcIntDataRepresentation.LittleEndian)
                        };
                    }

                    if (lhsUuid.Equals(DceRpcDatagram.EndPointMapperV4Uuid))
                    {
                        return new DceRpcEpmV4Floor
                        {
                            VersionMinor = ReadUshort(rhsOffset, DceRpcIntDataRepresentation.LittleEndian)
                        };
                    }
                    // A UUID floor carrying any other UUID falls through to the unknown floor
                    // below.
                    break;

            }
           
            // Unknown floors keep their raw bytes, with the LHS including the protocol byte, so
            // their ByteLength equals the lengths read and parsing continues at the right offset.
            return new DceRpcEpmUnknownFloor
            {
                LhsBytes = ReadByteArray(offset, lhsLength),
                RhsBytes = ReadByteArray(offset + lhsLength + 2, rhsLength)
            };         
        }

        /// <summary>
        /// True when any floor of any entry in any group is a PNIO floor. A reply with no groups
        /// gives false, and malformed counts throw from EntriesList.
        /// </summary>
        public bool ContainsPnioFloor()
        {           
            if (EntriesList!=null && EntriesList.Length>0)
            {
                foreach (var dceRpcEpmEntries in EntriesList)
                {
                    foreach (var dceRpcEpmEntry in dceRpcEpmEntries.Entry)
                    {
                        foreach (var floor in dceRpcEpmEntry.Floor)
                        {
                            if (floor is DceRpcEpmPnioFloor)
                            {
                                return true;
                            }
                        }
                    }
                }
            }
            return false;
        }
    }
}
