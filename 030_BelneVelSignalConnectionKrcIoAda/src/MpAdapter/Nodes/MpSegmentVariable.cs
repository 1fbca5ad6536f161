/*
 * Presents one IO group (an IMpIOConfiguration) as a read-only, fixed variable for signal
 * connection. The constructor derives name, comment, data type, bit width, address and bit offset
 * from the group. Setters and SetIODirection throw NotSupportedException, and equality depends
 * only on the provider system name and the full name.
 */
namespace BelneVel.SignalConnection.KrcIoAdapter.MpAdapter.Nodes
{
    using System;
    using System.Collections.Generic;

    using Syritia.SignalConnection;

    using BelneVel.SignalConnection.Common;

    internal sealed class MpSegmentVariable : IMpVariable, IEquatable<MpSegmentVariable>
    {
        /// <summary>
        /// Kept so GetSegment can return the group this variable was built from.
        /// </summary>
        private readonly IMpIOConfiguration ioGroup;
        private readonly string address;

        public MpSegmentVariable(IMpNode parent, string fullName, IMpIOConfiguration ioGroup, IOType ioType)
        {
            this.ioGroup = ioGroup;

            Name = ioGroup.GroupName;
            FullName = fullName;
            Description = ioGroup.Comment;
            SignalProviderSystemName = "Syritia.SignalConnection.Adapter.MP.MPSignalAdapter";
            // Bit width and bit offset are byte values times 8. Example: an output group with
            // StartByte 10, Length 4 and SegmentId 2 gives UsedBitWidth 32, BitOffset 80 and
            // address "%OB10 ... %OB13 @ 2".
            DataType = ConnectionHelper.GetDataTypeFromByteLength(ioGroup.Length);
            IOType = ioType;
            UsedBitWidth = ioGroup.Length * 8;
            IsSafeSignal = false;
            Parent = parent;
            Id = 0;
            Disabled = false;
            // Any direction other than Output uses the input prefix.
            string iotype = ioType == IOType.Output ? "%OB" : "%IB";
            // The end byte is StartByte + Length - 1, so a one-byte group at byte 5 shows "%IB5
            // ... %IB5 @ n".
            address = string.Format("{0}{1} ... {0}{2} @ {3}", iotype, ioGroup.StartByte, ioGroup.StartByte + ioGroup.Length - 1, ioGroup.SegmentId);
            // TypeName is set only when the data type derived from the length is Byte_Array, e.g.
            // "Byte[4]" for four bytes; otherwise it stays null.
            TypeName = DataType == IecType.Byte_Array ? "Byte[" + ioGroup.Length + "]" : null;
            BitOffset = ioGroup.StartByte * 8;
            SegmentId = ioGroup.SegmentId;
        }

        public string Name { get; private set; }
        public string FullName { get; private set; }
        public string Description { get; private set; }
        public string SignalProviderSystemName { get; private set; }
        public IecType DataType { get; private set; }
        public IOType IOType { get; private set; }
        public int UsedBitWidth { get; private set; }
        public bool IsSafeSignal { get; private set; }
        public IMpNode Parent { get; private set; }
        public int Id { get; private set; }
        public bool Disabled { get; private set; }
        /// <summary>
        /// Address is computed once in the constructor; assigning to it throws.
        /// </summary>
        public string Address { get { return address; } set { throw new NotSupportedException(); } }
        public string TypeName { get; private set; }
        public bool IsArray { get { return false; } }
        public string ArrayElementType { get { return null; } }
        /// <summary>
        /// Returns a new empty list on every read.
        /// </summary>
        public IList<int> ArrayIndices { get { return new List<int>(0); } }
        public bool PddFlag { get { return false; } set { throw new NotSupportedException(); } }
        public string ProConOSName { get { return Name; } }
        public int SegmentId { get; private set; }
        public int BitOffset { get; private set; }
        public bool IsFixed { get { return true; } }

        public void SetIODirection(IOType direction, bool raiseChangedEvent)
        {
            throw new NotSupportedException();
        }

        public IMpIOConfiguration GetSegment()
        {
            return ioGroup;
        }

        #region Equality members
        public bool Equals(MpSegmentVariable other)
        {
            if (other == null)
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }
            // SignalProviderSystemName is the same constant for every instance, so two instances
            // are equal when their FullName strings match ordinally. The group data is not
            // compared.
            return string.Equals(SignalProviderSystemName, other.SignalProviderSystemName) && string.Equals(FullName, other.FullName);
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }
            if (ReferenceEquals(this, obj))
            {
                return true;
            }
            return obj is MpSegmentVariable && Equals((MpSegmentVariable)obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Combines the two compared strings with the multiply-by-397 and XOR scheme, with
                // null counting as 0.
                return ((SignalProviderSystemName != null ? SignalProviderSystemName.GetHashCode() : 0) * 397) ^ (FullName != null ? FullName.GetHashCode() : 0);
            }
        }

        public override string ToString()
        {
            return string.Format("Name: {0}, DataType: {1}, IOType: {2}", Name, DataType, IOType);
        }

        public static bool operator ==(MpSegmentVariable left, MpSegmentVariable right)
        {
            return Equals(left, right);
        }

        public static bool operator !=(MpSegmentVariable left, MpSegmentVariable right)
        {
            return !Equals(left, right);
        }
        #endregion
    }
}
