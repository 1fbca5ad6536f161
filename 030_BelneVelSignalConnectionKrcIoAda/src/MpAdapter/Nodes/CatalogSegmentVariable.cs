/*
 * Presents one IO configuration entry, a byte range within a segment, as a single read-only
 * variable. Every value is computed once in the constructor from the configuration, the direction
 * and the parent node. GetSegment returns the wrapped configuration as it was passed in. The
 * members that would change the variable throw NotSupportedException: the Address and PddFlag
 * setters and SetIODirection. The array members report a non-array.
 */
namespace BelneVel.SignalConnection.KrcIoAdapter.MpAdapter.Nodes
{
    using System.Collections.Generic;

    using global::BelneVel.Atoms.Device;
    using global::BelneVel.SignalConnection.Common;

    public class CatalogSegmentVariable : global::BelneVel.SignalConnection.Common.IMpVariable
    {
        #region Fields

        private readonly IMpIOConfiguration ioGroup;
        private readonly string address;

        #endregion

        #region Construction
        /// <summary>
        /// Initializes a new instance of the <see cref="CatalogSegmentVariable" /> class.
        /// </summary>
        public CatalogSegmentVariable(CatalogSegmentsNode parent, IMpIOConfiguration ioGroup, Syritia.SignalConnection.IOType ioType)
        {
            // The configuration is kept so GetSegment can return the same object later.
            this.ioGroup = ioGroup;
            this.Description = ioGroup.Comment;
            this.SignalProviderSystemName = "Syritia.SignalConnection.Adapter.MP.MPSignalAdapter";
            // The data type comes from the range length in bytes. When that yields a byte array,
            // TypeName below becomes Byte[6] for a six-byte range; otherwise TypeName stays null.
            this.DataType = global::BelneVel.SignalConnection.Common.ConnectionHelper.GetDataTypeFromByteLength(ioGroup.Length);
            this.IOType = ioType;
            // Width and offset count whole bytes: a range of 2 bytes starting at byte 4 uses 16
            // bits from bit offset 32.
            this.UsedBitWidth = ioGroup.Length * 8;
            this.IsSafeSignal = false;
            this.Parent = parent;
            this.Id = 0;
            this.Disabled = false;
            // Only Output gets the output prefix; Input and any other direction get the input
            // prefix. Example: Output, StartByte 4, Length 2, SegmentId 3 gives %OB4...%OB5@3,
            // where the end byte is StartByte + Length - 1.
            var ioPrefix = ioType == Syritia.SignalConnection.IOType.Output ? "%OB" : "%IB";
            this.address = $"{ioPrefix}{ioGroup.StartByte}...{ioPrefix}{ioGroup.StartByte + ioGroup.Length - 1}@{ioGroup.SegmentId}";
            // Without a group name the address doubles as the name. FullName joins the name to the
            // parent's logical name with a backslash, so the parent's LogicalName must already be
            // set.
            this.Name = string.IsNullOrEmpty(ioGroup.GroupName) ? this.address : ioGroup.GroupName;
            this.FullName = $"{parent.LogicalName}\\{this.Name}";
            this.TypeName = this.DataType == Syritia.SignalConnection.IecType.Byte_Array ? "Byte[" + ioGroup.Length + "]" : null;
            this.BitOffset = ioGroup.StartByte * 8;
            this.SegmentId = ioGroup.SegmentId;
        }


        #endregion

        #region IGlobalSignal implementation
        /// <inheritdoc />
        public string Name { get; private set; }

        /// <inheritdoc />
        public string FullName { get; private set; }

        /// <inheritdoc />
        public string Description { get; private set; }

        /// <inheritdoc />
        public string SignalProviderSystemName { get; private set; }

        /// <inheritdoc />
        public Syritia.SignalConnection.IecType DataType { get; private set; }

        /// <inheritdoc />
        public Syritia.SignalConnection.IOType IOType { get; private set; }

        /// <inheritdoc />
        public int UsedBitWidth { get; private set; }

        /// <inheritdoc />
        public bool IsSafeSignal { get; private set; }
        #endregion


        #region ISignalConnection Implementation
        /// <inheritdoc />
        public IMpNode Parent { get; private set; }

        /// <inheritdoc />
        public int Id { get; private set; }

        /// <inheritdoc />
        public bool Disabled { get; private set; }

        /// <inheritdoc />
        public string Address
        {
            get
            {
                return this.address;
            }
            set
            {
                // The address is derived from the configuration, so it cannot be assigned.
                throw new System.NotSupportedException();
            }
        }
        #endregion

        #region IMpVariable Implementation

        /// <inheritdoc />
        public string TypeName { get; private set; }

        /// <inheritdoc />
        public bool IsArray
        {
            get
            {
                return false;
            }
        }

        /// <inheritdoc />
        public string ArrayElementType
        {
            get
            {
                return null;
            }
        }

        /// <inheritdoc />
        public IList<int> ArrayIndices
        {
            get
            {
                // Returns a new empty list on every read, so changes a caller makes to it are not
                // kept.
                return new List<int>(0);
            }
        }

        /// <inheritdoc />
        public bool PddFlag
        {
            get
            {
                return false;
            }

            set
            {
                throw new System.NotSupportedException();
            }
        }

        /// <inheritdoc />
        public string ProConOSName
        {
            get
            {
                // The runtime name is the same as Name: the group name, or the address when there
                // is no group name.
                return this.Name;
            }
        }

        /// <inheritdoc />
        public int SegmentId { get; private set; }

        /// <inheritdoc />
        public int BitOffset { get; private set; }

        /// <inheritdoc />
        public bool IsFixed
        {
            get
            {
                // Segment ranges always report a fixed location.
                return true;
            }
        }

        /// <inheritdoc />
        public void SetIODirection(Syritia.SignalConnection.IOType direction, bool raiseChangedEvent)
        {
            throw new System.NotSupportedException();
        }

        /// <inheritdoc />
        public IMpIOConfiguration GetSegment()
        {
            // Returns the configuration given at construction, with no lookup by segment id.
            return this.ioGroup;
        }
        #endregion
    }
}
