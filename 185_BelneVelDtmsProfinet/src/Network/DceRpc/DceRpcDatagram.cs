using BelneVel.Dtms.Profinet.Network.DceRpc.Epm;
using BelneVel.Dtms.Profinet.Network.DceRpc.Pnio;
using System;
using System.IO;
using System.Net;
using System.Text;

namespace BelneVel.Dtms.Profinet.Network.DceRpc
{
    /// <summary>
    /// Defines a base class DCE-RPC messages.
    /// </summary>
    /// <remarks>
    /// Specification: "1e648188-3067-4c3b-981f-2ec3366c371b@<8.4.21> - Op-specific Status or Error Codes".
    /// </remarks>
    public abstract class DceRpcDatagram
    {
        #region Static Declarations

        /// <summary>
        /// Holds the last used sequence number.
        /// </summary>
        private static UInt32 Counter;

        /// <summary>
        /// Holds the interface UUID for PNIO devices.
        /// </summary>
        public static readonly Guid PnioDeviceUuid = new Guid("dea00001-6c97-11d1-8271-00a02442df7d");

        /// <summary>
        /// Holds the interface UUID for PNIO controllers.
        /// </summary>
        public static readonly Guid PnioControllerUuid = new Guid("dea00002-6c97-11d1-8271-00a02442df7d");

        /// <summary>
        /// Holds the interface UUID for version 4 mapping services.
        /// </summary>
        public static readonly Guid EndPointMapperV4Uuid = new Guid("e1af8308-5d1f-11c9-91a4-08002b14a0fa");

        /// <summary>
        /// Holds the protocol UUID for version 1.1 NDR services.
        /// </summary>
        public static readonly Guid Version11NetworkDataRepresentationProtocolUuid = new Guid("8a885d04-1ceb-11c9-9fe8-08002b104860");

        #endregion Static Declarations

        #region Properties

        /// <summary>
        /// Gets the vendor defined serial number for this fragment's header.
        /// </summary>
        [CLSCompliant(false)]
        public byte SerialHigh
        {
            get { return Bytes[7]; }
            set { Bytes[7] = value; }
        }

        /// <summary>
        /// Gets the datagram data representation format label.
        /// </summary>
        public byte[] Bytes { get; private set; }

        /// <summary>
        /// Gets the DCE/RPC version.
        /// </summary>
        public byte Version
        {
            get { return Bytes[0]; }
            set { Bytes[0] = value; }
        }

        /// <summary>
        /// Gets the datagram packet type.
        /// </summary>
        public DceRpcPacketType PacketType
        {
            get { return (DceRpcPacketType)Bytes[1]; }
            set { Bytes[1] = (byte)value; }
        }

        /// <summary>
        /// Gets the packet header flags.
        /// </summary>
        public DceRpcFlags Flags
        {
            get { return (DceRpcFlags)ReadUshort(2); }
            set { WriteUshort((UInt16)value, 2); }
        }

        /// <summary>
        /// Gets the datagram data representation format label.
        /// </summary>
        public DceRpcIntDataRepresentation IntDataRepresentation
        {
            // The high nibble of byte 4 holds the integer representation and the low nibble holds
            // the string representation; each setter keeps the other nibble.
            get { return (DceRpcIntDataRepresentation)(Bytes[4] >> 4); }
            set
            {
                // Clears the high nibble only, keeping the string representation.
                Bytes[4] &= 0xf;
                Bytes[4] |= (byte)((byte)value << 4);
            }
        }

        /// <summary>
        /// Gets the datagram data representation format label.
        /// </summary>
        public DceRpcStringDataRepresentation StringDataRepresentation
        {
            get { return (DceRpcStringDataRepresentation)(Bytes[4] & 0xf); }
            set
            {
                // Clears the low nibble only, keeping the integer representation.
                Bytes[4] &= 0xf0;
                Bytes[4] |= (byte)((byte)value & 0xf);
            }
        }

        /// <summary>
        /// Gets the datagram floating-point representation format label.
        /// </summary>
        public DceRpcFloatDataRepresentation FloatDataRepresentation
        {
            get { return (DceRpcFloatDataRepresentation)Bytes[5]; }
            set { Bytes[5] = (byte)value; }
        }

        /// <summary>
        /// Gets the Object UUID of the mapped object.
        /// </summary>
        public Guid ObjectUUID
        {
            // Read with the packet's own byte order, but written with Guid.ToByteArray, whose
            // layout matches the little-endian form only.
            get { return ReadUuid(8); }
            set { WriteUuid(value, 8); }
        }

        /// <summary>
        /// Gets the Interface UUID of the mapped interface.
        /// </summary>
        public Guid Interface
        {
            get { return ReadUuid(24); }
            set { WriteUuid(value, 24); }
        }

        /// <summary>
        /// Gets the Activity by which the client is identified.
        /// </summary>
        /// <remarks>
        /// GUIDs were intended for permanently referring to some client, but here
        /// they use it for a transient identifier nowdays. There is scope for
        /// referring to a permanent public key or certificate, to make it possible
        /// to identify a given user over a period of time, regardless of different
        /// client processes being used for different connections.
        /// </remarks>
        public Guid Activity
        {
            get { return ReadUuid(40); }
            set { WriteUuid(value, 40); }
        }

        /// <summary>
        /// Gets the time since boot in seconds.
        /// </summary>
        /// <remarks>
        /// This has been specified as time in seconds since the server booted
        /// in MS PALAPI documents - it is a useful diagnostic, but bear in mind that
        /// it will wrap every 12 years.
        /// </remarks>
        [CLSCompliant(false)]
        public UInt32 ServerBootTime
        {
            get { return ReadUint(56); }
            set { WriteUint(value, 56); }
        }

        /// <summary>
        /// Gets the Version number of the mapped interface.
        /// </summary>
        /// <remarks>
        /// Historically, this has typically been "1". But typically for
        /// x86 it is "1.0", or 0x0001 as a little-endian uint16.
        /// </remarks>
        [CLSCompliant(false)]
        public UInt32 InterfaceVersion
        {
            get { return ReadUint(60); }
            set { WriteUint(value, 60); }
        }

        /// <summary>
        /// Gets the   The back end client "call" serial number (not to be confused with the
        /// fragment number). Elsewhere, this is also sometimes termed the "RPC call-id".
        /// </summary>
        [CLSCompliant(false)]
        public UInt32 SequenceNumber
        {
            get { return ReadUint(64); }
            set { WriteUint(value, 64); }
        }

        /// <summary>
        /// Gets the Operation number within the mapped interface.
        /// </summary>
        [CLSCompliant(false)]
        public UInt16 OperationNumber
        {
            get { return ReadUshort(68); }
            set { WriteUshort(value, 68); }
        }

        /// <summary>
        /// Gets the Version hint (major, minor) for the server; each byte is 8-bit binary.
        /// </summary>
        [CLSCompliant(false)]
        public UInt16 InterfaceHint
        {
            get { return ReadUshort(70); }
            set { WriteUshort(value, 70); }
        }

        [CLSCompliant(false)]
        public UInt16 ActivityHint
        {
            get { return ReadUshort(72); }
            set { WriteUshort(value, 72); }
        }

        /// <summary>
        /// Gets the total length in bytes of this fragment, including the
        /// header and any data.
        /// </summary>
        [CLSCompliant(false)]
        public UInt16 FragmentLength
        {
            get { return ReadUshort(74); }
            set { WriteUshort(value, 74); }
        }

        /// <summary>
        /// Gets the Fragment number, which identifies a particular fragment in a
        /// fragmented transfer.
        /// </summary>
        [CLSCompliant(false)]
        public UInt16 FragmentNumber
        {
            get { return ReadUshort(76); }
            set { WriteUshort(value, 76); }
        }

        /// <summary>
        /// Holds the authority information used to secure this datagram.
        /// </summary>
        public DceRpcAuthorityProto AuthorityProto
        {
            get { return (DceRpcAuthorityProto)Bytes[78]; }
            set { Bytes[78] = (byte)value; }
        }

        /// <summary>
        /// Gets the vendor defined serial number for this fragment's header.
        /// </summary>
        public byte SerialLow
        {
            get { return Bytes[79]; }
            set { Bytes[79] = value; }
        }

        #endregion Properties

        #region Constructors

        /// <summary>
        /// Creates a new datagram using an existing byte array.
        /// </summary>
        /// <param name="data">Data representing an existing datagram.</param>
        /// <exception cref="ArgumentNullException"><paramref name="data"/> is <c>null</c>.</exception>
        /// <exception cref="ArgumentOutOfRangeException"><paramref name="data"/> is too small to contain a datagram.</exception>
        protected DceRpcDatagram(byte[] data)
        {
            if (data == null)
            {
                throw new ArgumentNullException("data");
            }

            Bytes = data;
        }

        /// <summary>
        /// Creates a new datagram with properties as specified.
        /// </summary>
        /// <param name="fragmentLength">The length of the payload of the datagram.</param>
        /// <param name="packetType">The type of the datagram packet.</param>
        /// <param name="interfaceUuid">The interface UUID of the target service interface.</param>
        /// <param name="operationNumber">The operation number of the target service.</param>
        /// <param name="activity">The current activity identifier.</param>
        [CLSCompliant(false)]
        protected DceRpcDatagram(int fragmentLength, DceRpcPacketType packetType, Guid interfaceUuid, UInt16 operationNumber, Guid activity)
            : this(fragmentLength, packetType, Guid.Empty, interfaceUuid, operationNumber, activity)
        {
            /* no further initialization */
        }

        /// <summary>
        /// Creates a new datagram with properties as specified.
        /// </summary>
        /// <param name="fragmentLength">The length of the payload of the datagram.</param>
        /// <param name="packetType">The type of the datagram packet.</param>
        /// <param name="objectUuid">The object UUID of the target device.</param>
        /// <param name="interfaceUuid">The interface UUID of the target service interface.</param>
        /// <param name="operationNumber">The operation number of the target service.</param>
        /// <param name="activity">The current activity identifier.</param>
        [CLSCompliant(false)]
        protected DceRpcDatagram(int fragmentLength, DceRpcPacketType packetType, Guid objectUuid, Guid interfaceUuid, UInt16 operationNumber, Guid activity)
        {
            // The buffer is the 80-byte header followed by fragmentLength bytes of payload; every
            // header accessor above indexes into these first 80 bytes.
            Bytes = new byte[fragmentLength + 80];

            Version = 4;
            PacketType = packetType;
            // The integer representation must be set before any multi-byte field is written,
            // because WriteUshort and WriteUint use it to choose the byte order.
            Flags = DceRpcFlags.Idempotent;
            // Setting this first also keeps the string nibble cleared until
            // StringDataRepresentation fills it.
            IntDataRepresentation = DceRpcIntDataRepresentation.LittleEndian;
            StringDataRepresentation = DceRpcStringDataRepresentation.ASCII;
            FloatDataRepresentation = DceRpcFloatDataRepresentation.IEEE;
            Interface = interfaceUuid;
            Activity = activity;
            // Throws ArgumentException for any interface UUID other than the PNIO device, PNIO
            // controller or EPM v4 interfaces.
            InterfaceVersion = ToInterfaceVersion(interfaceUuid);
            // ActivityHint copies this value, so both hints are 0xffff.
            InterfaceHint = 0xffff;
            ActivityHint = InterfaceHint;
            // Values above 65535 are truncated to 16 bits, while the buffer keeps the full length.
            FragmentLength = (UInt16)fragmentLength;
            OperationNumber = operationNumber;
            ObjectUUID = objectUuid;
            // The counter is shared by all datagrams and is incremented without locking, so
            // concurrent construction can reuse a sequence number; it wraps to 0 after
            // UInt32.MaxValue.
            SequenceNumber = Counter++;
        }

        #endregion Constructors

        #region ByteArray Helper Methods

        /// <summary>
        /// Reads the specified range of bytes from this datagram.
        /// </summary>
        /// <param name="offset">The byte offset at which to start reading.</param>
        /// <param name="length">The length of the range of bytes to read.</param>
        /// <returns>A byte array containing the specified range of bytes.</returns>
        [CLSCompliant(false)]
        protected byte[] ReadByteArray(int offset, int length)
        {
            var buffer = new byte[length];

            // Throws when offset plus length runs past the end of Bytes.
            Array.Copy(Bytes, offset, buffer, 0, length);

            return buffer;
        }

        /// <summary>
        /// Reads a CLSID from the specified location using the default endianness.
        /// </summary>
        /// <param name="offset">The offset at which to read.</param>
        /// <returns>The 16-byte UUID.</returns>
        protected Guid ReadUuid(int offset)
        {
            return ReadUuid(offset, IntDataRepresentation);
        }

        /// <summary>
        /// Reads a CLSID from the specified location using the specified endianness.
        /// </summary>
        /// <param name="offset">The offset at which to read.</param>
        /// <param name="endieness">The endianness with which to read.</param>
        /// <returns>The 16-byte UUID.</returns>
        protected Guid ReadUuid(int offset, DceRpcIntDataRepresentation endieness)
        {
            return DeserializeGuid(ReadByteArray(offset, 16), endieness);
        }

        /// <summary>
        /// Reads the specified object handle using the default endianness.
        /// </summary>
        /// <param name="offset">The byte-offset at which to start reading.</param>
        /// <returns>A context handle.</returns>
        protected byte[] ReadHandle(int offset)
        {
            return ReadHandle(offset, IntDataRepresentation);
        }

        /// <summary>
        /// Reads the specified object handle using the specified endianness.
        /// </summary>
        /// <param name="offset">The byte-offset at which to start reading.</param>
        /// <param name="endieness">The endianness with which to read.</param>
        /// <returns>A context handle.</returns>
        protected byte[] ReadHandle(int offset, DceRpcIntDataRepresentation endieness)
        {
            // The handle is a 4-byte value followed by a 16-byte UUID, 20 bytes in total, matching
            // the length WriteHandle requires. The endianness argument is not used.
            var handle = Extensions.Combine(BitConverter.GetBytes(ReadUint(offset, IntDataRepresentation)),
                ReadUuid(offset + 4).ToByteArray());

            return handle;
        }

        /// <summary>
        /// Writes the specified byte array to this datagram.
        /// </summary>
        /// <param name="value">The value to write.</param>
        /// <param name="offset">The byte-offset at which to write.</param>
        protected void WriteByteArray(byte[] value, int offset)
        {
            // Throws when value does not fit between offset and the end of Bytes.
            value.CopyTo(Bytes, offset);
        }

        /// <summary>
        /// Writes the specified UUID using the default endianness.
        /// </summary>
        /// <param name="value">The value to be written.</param>
        /// <param name="offset">The byte-offset at which to start writing.</param>
        protected void WriteUuid(Guid value, int offset)
        {
            WriteByteArray(value.ToByteArray(), offset);
        }

        /// <summary>
        /// Writes the specified object handle using the default endianness.
        /// </summary>
        /// <param name="value">The value to write.</param>
        /// <param name="offset">The byte-offset at which to start writing.</param>
        /// <exception cref="ArgumentOutOfRangeException"><paramref name="value"/> does not contain exactly 20 bytes.</exception>
        protected void WriteHandle(byte[] value, int offset)
        {
            // Only 20-byte handles are accepted, the size ReadHandle produces.
            if (value.Length != 20)
            {
                throw new ArgumentOutOfRangeException("value");
            }

            WriteByteArray(value, offset);
        }

        /// <summary>
        /// Writes a 32-bit signed integer to the specified location.
        /// </summary>
        /// <param name="value">The value to write to the specified location.</param>
        /// <param name="offset">The offset at which to write.</param>
        /// <param name="intDataRepresentation">The endianness to use.</param>
        protected void WriteInt(int value, int offset, DceRpcIntDataRepresentation intDataRepresentation)
        {
            // Negative values are written as their two's complement low bytes.
            WriteLong(value, offset, 4, intDataRepresentation);
        }

        /// <summary>
        /// Writes a 64-bit signed integer to the specified location with the specified length and endianness.
        /// </summary>
        /// <param name="value">The value to write to the specified location.</param>
        /// <param name="offset">The offset at which to write.</param>
        /// <param name="length">The numb of bytes to write (starting with the least significant bytes).</param>
        /// <param name="intDataRepresentation">The endianness to use.</param>
        protected void WriteLong(long value, int offset, int length, DceRpcIntDataRepresentation intDataRepresentation)
        {
            WriteUlong((ulong)value, offset, length, intDataRepresentation);
        }

        /// <summary>
        /// Writes a 32-bit unsigned integer to the specified location.
        /// </summary>
        /// <param name="value">The value to write to the specified location.</param>
        /// <param name="offset">The offset at which to write.</param>
        /// <param name="intDataRepresentation">The endianness to use.</param>
        [CLSCompliant(false)]
        protected void WriteUint(UInt32 value, int offset, DceRpcIntDataRepresentation intDataRepresentation)
        {
            WriteUlong(value, offset, 4, intDataRepresentation);
        }

        /// <summary>
        /// Writes a 32-bit unsigned integer to the specified location using the default endianness.
        /// </summary>
        /// <param name="value">The value to write to the specified location.</param>
        /// <param name="offset">The offset at which to write.</param>
        [CLSCompliant(false)]
        protected void WriteUint(UInt32 value, int offset)
        {
            WriteUint(value, offset, IntDataRepresentation);
        }

        /// <summary>
        /// Writes a 16-bit integer to the specified location.
        /// </summary>
        /// <param name="value">The value to write to the specified location.</param>
        /// <param name="offset">The offset at which to write.</param>
        /// <param name="intDataRepresentation">The endianness to use.</param>
        [CLSCompliant(false)]
        protected void WriteUshort(UInt16 value, int offset, DceRpcIntDataRepresentation intDataRepresentation)
        {
            WriteUlong(value, offset, 2, intDataRepresentation);
        }

        /// <summary>
        /// Writes a 16-bit integer to the specified location.
        /// </summary>
        /// <param name="value">The value to write to the specified location.</param>
        /// <param name="offset">The offset at which to write.</param>
        [CLSCompliant(false)]
        protected void WriteUshort(UInt16 value, int offset)
        {
            WriteUshort(value, offset, IntDataRepresentation);
        }

        /// <summary>
        /// Writes a 64-bit unsigned integer to the specified location with the specified length and endianness.
        /// </summary>
        /// <param name="value">The value to write to the specified location.</param>
        /// <param name="offset">The offset at which to write.</param>
        /// <param name="length">The numb of bytes to write (starting with the least significant bytes).</param>
        /// <param name="intDataRepresentation">The endianness to use.</param>
        [CLSCompliant(false)]
        protected void WriteUlong(UInt64 value, int offset, int length, DceRpcIntDataRepresentation intDataRepresentation)
        {
            int start;

            // Big-endian writes start at the last byte and move backwards, so the least
            // significant byte always lands at the high address. Writing 0x1234 in 2 bytes gives
            // 12 34; little-endian gives 34 12.
            if (intDataRepresentation == DceRpcIntDataRepresentation.BigEndian)
            {
                start = -1;
                offset += length - 1;
            }
            else if (intDataRepresentation == DceRpcIntDataRepresentation.LittleEndian)
            {
                start = 1;
            }
            else
            {
                // Any representation other than big or little endian is rejected.
                throw new InvalidOperationException();
            }

            for (var i = 0; i < length; i++)
            {
                Bytes[offset] = (byte)value;
                value >>= 8;

                offset += start;
            }
        }

        /// <summary>
        /// Reads a 32-bit signed value from the specified location.
        /// </summary>
        /// <param name="offset">The location to read from.</param>
        /// <param name="intDataRepresentation">The endianness to use.</param>
        /// <returns>The 32-bit signed integer value at the specified location.</returns>
        protected int ReadInt(int offset, DceRpcIntDataRepresentation intDataRepresentation)
        {
            // The top bit of the 4 bytes becomes the sign, so FF FF FF FF reads as -1.
            return (int)ReadUlong(offset, 4, intDataRepresentation);
        }

        /// <summary>
        /// Reads a 32-bit unsigned value from the specified location.
        /// </summary>
        /// <param name="offset">The location to read from.</param>
        /// <param name="intDataRepresentation">The endianness to use.</param>
        /// <returns>The 32-bit unsigned integer value at the specified location.</returns>
        [CLSCompliant(false)]
        protected UInt32 ReadUint(int offset, DceRpcIntDataRepresentation intDataRepresentation)
        {
            return (UInt32)ReadUlong(offset, 4, intDataRepresentation);
        }

        /// <summary>
        /// Reads a 32-bit unsigned value from the specified location in default endianness.
        /// </summary>
        /// <param name="offset">The location to read from.</param>
        /// <returns>The 32-bit unsigned integer value at the specified location.</returns>
        [CLSCompliant(false)]
        protected UInt32 ReadUint(int offset)
        {
            return ReadUint(offset, IntDataRepresentation);
        }

        /// <summary>
        /// Reads a 16-bit unsigned value from the specified location.
        /// </summary>
        /// <param name="offset">The location to read from.</param>
        /// <param name="intDataRepresentation">The endianness to use.</param>
        /// <returns>The 16-bit usigned integer value at the specified location.</returns>
        [CLSCompliant(false)]
        protected UInt16 ReadUshort(int offset, DceRpcIntDataRepresentation intDataRepresentation)
        {
            return (UInt16)ReadUlong(offset, 2, intDataRepresentation);
        }

        /// <summary>
        /// Reads a 16-bit unsigned value from the specified location in default endianness.
        /// </summary>
        /// <param name="offset">The location to read from.</param>
        /// <returns>The 16-bit integer value at the specified location.</returns>
        [CLSCompliant(false)]
        protected UInt16 ReadUshort(int offset)
        {
            return ReadUshort(offset, IntDataRepresentation);
        }

        /// <summary>
        /// Reads an unsigned value with the specified length from the specified location.
        /// </summary>
        /// <param name="offset">The location to read from.</param>
        /// <param name="length">The length of the value to read in bytes.</param>
        /// <param name="intDataRepresentation">The endianness to use.</param>
        /// <returns>The unsigned integer value at the specified location.</returns>
        [CLSCompliant(false)]
        protected UInt64 ReadUlong(int offset, int length, DceRpcIntDataRepresentation intDataRepresentation)
        {
            UInt64 value = 0;
            int increment;

            // Bytes are accumulated most significant first, so little-endian reads start at the
            // last byte and move backwards. For bytes 34 12 little-endian gives 0x1234.
            if (intDataRepresentation == DceRpcIntDataRepresentation.BigEndian)
            {
                increment = 1;
            }
            else if (intDataRepresentation == DceRpcIntDataRepresentation.LittleEndian)
            {
                increment = -1;
                offset += length - 1;
            }
            else
            {
                throw new InvalidOperationException();
            }

            for (var i = 0; i < length; i++)
            {
                value <<= 8;
                value += Bytes[offset];

                offset += increment;
            }

            return value;
        }

        /// <summary>
        /// Reads a string of the specified length.
        /// </summary>
        /// <param name="offset">The byte-offset at which to read.</param>
        /// <param name="length">The number of bytes to parse as a string.</param>
        /// <returns>The sequence of bytes taken as <see cref="string"/>.</returns>
        protected string ReadString(int offset, int length)
        {
            return ReadString(offset, length, StringDataRepresentation);
        }

        /// <summary>
        /// Reads a string of the specified length.
        /// </summary>
        /// <param name="offset">The byte-offset at which to read.</param>
        /// <param name="length">The number of bytes to parse as a string.</param>
        /// <param name="dataRepresentation">The <see cref="DceRpcStringDataRepresentation"/> to use for parsing.</param>
        /// <returns>The sequence of bytes taken as <see cref="string"/>.</returns>
        protected string ReadString(int offset, int length, DceRpcStringDataRepresentation dataRepresentation)
        {
            switch (dataRepresentation)
            {
                case DceRpcStringDataRepresentation.ASCII:
                    // Bytes above 0x7F decode as '?'; trailing padding bytes are kept in the
                    // string.
                    return Encoding.ASCII.GetString(Bytes, offset, length);

                default:
                    throw new ArgumentException();
            }
        }

        /// <summary>
        /// Reads a 32 bit/4 byte IP address from the 
        /// datagram and returns an initilized IPAddress.
        /// </summary>
        /// <remarks>The order the bytes <b>is</b> important.
        /// For example reading 10.33.50.75 @ offset 123
        /// would mean byte[123] = 10, byte[124] = 33,
        /// byte[125] = 50, byte[126] = 75.
        /// </remarks>
        /// <param name="offset">The offset at which to read.</param>
        /// <returns>An initilized IPAddress object.</returns>
        protected IPAddress ReadIp(int offset)
        {
            // The four bytes are taken in network order, most significant octet first.
            return new IPAddress(ReadByteArray(offset, 4));
        }

        #endregion ByteArray Helper Methods

        #region Factory Methods

        /// <summary>
        /// Parses a datagram represented by an array of bytes in DCE/RPC format.
        /// </summary>
        /// <param name="responseData">Datagram represented by an array of bytes in DCE/RPC format.</param>
        /// <returns>An instance of <see cref="DceRpcDatagram"/> class if successful.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="responseData"/> is <c>null</c>.</exception>
        /// <exception cref="InvalidOperationException">An unknown/unexpected UUID has been found.</exception>
        internal static DceRpcDatagram Parse(byte[] responseData)
        {
            // Extract endianess
            var intDataRes = (DceRpcIntDataRepresentation)(responseData[4] >> 4);

            // Extract the sending ID
            Guid interfaceId;
            using (var interfaceIdBytes = new MemoryStream(16))
            {
                interfaceIdBytes.Write(responseData, 24, 16);
                interfaceId = DeserializeGuid(interfaceIdBytes.ToArray(), intDataRes);
            }
            var pktType = (DceRpcPacketType)responseData[1];
            UInt16 operation;

            // Extract the operation
            if (intDataRes == DceRpcIntDataRepresentation.BigEndian)
            {
                // The operation number is the 16-bit field at offset 68, the same one
                // OperationNumber reads.
                operation = (UInt16)(responseData[69] + (responseData[68] << 8));
            }
            else if (intDataRes == DceRpcIntDataRepresentation.LittleEndian)
            {
                operation = (UInt16)(responseData[68] + (responseData[69] << 8));
            }
            else
            {
                // Any representation other than big or little endian makes the packet unreadable.
                throw new ArgumentOutOfRangeException();
            }

            // Handle each packet
            switch (pktType)
            {
                case DceRpcPacketType.Response:
                    if (interfaceId.Equals(EndPointMapperV4Uuid))
                    {
                        return ParseEpmV4Response(responseData, (DceRpcEpmOperations)operation);
                    }
                    else if (interfaceId.Equals(PnioDeviceUuid) || interfaceId.Equals(PnioControllerUuid))
                    {
                        return ParsePnioResponse(responseData, (PnioOperations)operation);
                    }
                    else
                    {
                        throw new InvalidOperationException("Unknown interface UUID: " + interfaceId);
                    }
                case DceRpcPacketType.Fault:
                    // The fault status is the first four payload bytes, always read little-endian
                    // regardless of the packet's representation.
                    var code = (DceRpcErrorCode)(UInt32)(responseData[80] + (responseData[81] << 8) +
                                                 (responseData[82] << 16) + (responseData[83] << 24));
                    throw new DceRpcException(code);
                case DceRpcPacketType.Reject:
                    // A reject yields null, so callers must handle a missing datagram.
                    return null;
                default:
                    throw new InvalidOperationException("Unknown packet type: " + pktType);
            }
        }

        /// <summary>
        /// Converts a DCE/RPC version number to a correct <see cref="Version"/> object.
        /// </summary>
        /// <param name="interfaceUuid">The UUID of the interface to convert for.</param>
        /// <returns>The <see cref="Version"/> object.</returns>
        private static UInt32 ToInterfaceVersion(Guid interfaceUuid)
        {
            // Both PNIO interfaces use version 1 and the EPM v4 interface uses version 3; any
            // other interface throws.
            if (interfaceUuid.Equals(PnioDeviceUuid))
            {
                return 1;
            }
            else if (interfaceUuid.Equals(PnioControllerUuid))
            {
                return 1;
            }
            else if (interfaceUuid.Equals(EndPointMapperV4Uuid))
            {
                return 3;
            }

            throw new ArgumentException();
        }

        /// <summary>
        /// Deserializes a <see cref="Guid"/> object from its byte representation.
        /// </summary>
        /// <param name="bytes">An array of bytes from which to deserialize.</param>
        /// <param name="endianness">The <see cref="DceRpcIntDataRepresentation"/> to be used.</param>
        /// <returns>The deserialized <see cref="Guid"/>.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="bytes"/> is <c>null</c>.</exception>
        /// <exception cref="ArgumentNullException"><paramref name="endianness"/> is <c>null</c>.</exception>
        protected static Guid DeserializeGuid(byte[] bytes, DceRpcIntDataRepresentation endianness)
        {
            // Any length other than 16 throws; a null array throws NullReferenceException here.
            if (bytes.Length != 16)
                throw new ArgumentNullException("bytes");

            switch (endianness)
            {
                case DceRpcIntDataRepresentation.BigEndian:
                    // The big-endian form stores the first three UUID fields most significant byte
                    // first; the last eight bytes are copied as they stand.
                    var a = (bytes[0] << 24) | (bytes[1] << 16) | (bytes[2] << 8) | bytes[3];
                    var b = (Int16)((bytes[4] << 8) | bytes[5]);
                    var c = (Int16)((bytes[6] << 8) | bytes[7]);
                    var d = bytes[8];
                    var e = bytes[9];
                    var f = bytes[10];
                    var g = bytes[11];
                    var h = bytes[12];
                    var i = bytes[13];
                    var j = bytes[14];
                    var k = bytes[15];
                    return new Guid(a, b, c, d, e, f, g, h, i,
                        j, k);

                case DceRpcIntDataRepresentation.LittleEndian:
                    // The Guid byte-array constructor already expects the first three fields
                    // little-endian.
                    return new Guid(bytes);

                default:
                    throw new ArgumentOutOfRangeException("endianness");
            }
        }

        /// <summary>
        /// Parses a PNIO response datagram from an array of data.
        /// </summary>
        /// <param name="data">The array of data to parse.</param>
        /// <param name="operation">The parsed operation code.</param>
        /// <returns>A collection of in-/outputs.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="data"/> is <c>null</c>.</exception>
        /// <exception cref="ArgumentOutOfRangeException"><paramref name="data"/> is too small to be a PNIO response.</exception>
        /// <exception cref="InvalidOperationException">The <see cref="PnioData"/> format of the response is invalid.</exception>
        private static DceRpcDatagram ParsePnioResponse(byte[] data, PnioOperations operation)
        {
            switch (operation)
            {
                case PnioOperations.Connect:
                case PnioOperations.Release:
                case PnioOperations.Read:
                case PnioOperations.Control:
                case PnioOperations.ReadImplicit:

                    // All known PNIO operations share one datagram type; any other operation
                    // number throws.
                    return new PnioDatagram(data);

                default:
                    throw new InvalidOperationException("Unknown operation: " + operation);
            }
        }

        /// <summary>
        /// Parses an EPM v4 response datagram from an array of data.
        /// </summary>
        /// <param name="data">The array of data to parse.</param>
        /// <param name="operation">The parsed operation code.</param>
        /// <returns>A collection of in-/outputs.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="data"/> is <c>null</c>.</exception>
        /// <exception cref="InvalidOperationException">The operation code is invalid.</exception>
        /// <exception cref="ArgumentOutOfRangeException"><paramref name="data"/> is too small to be a EPM v4 response.</exception>
        private static DceRpcDatagram ParseEpmV4Response(byte[] data, DceRpcEpmOperations operation)
        {
            switch (operation)
            {
                case DceRpcEpmOperations.LookUp:

                    // Only lookup and lookup-handle-free responses are understood; other EPM
                    // operations throw.
                    return new DceRpcEpmLookupResponse(data);

                case DceRpcEpmOperations.LookUpHandleFree:

                    return new DceRpcEpmLookupHandleFreeResponse(data);

                default:
                    throw new InvalidOperationException("Unknown operation: " + operation);
            }
        }

        #endregion Factory Methods
    }
}
