/*
 * Wraps one COM project variable as both an adapter variable and an I/O signal. RefreshValues
 * copies id, name, comment, disabled flag, IEC address and PDD flag from the COM object into
 * fields. RefreshDataType then resolves the type, and RefreshBitOffset parses the address into a
 * bit offset. The getters return these cached fields, while the Address and PddFlag setters also
 * write to the COM object. The segment id is computed lazily from the bit offset and the project's
 * I/O configuration, and it is cleared whenever the offset is recomputed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;

using SYRITIALib;

using Syritia.Components;
using Syritia.SignalConnection;

using BelneVel.AtomsServices;
using BelneVel.SignalConnection.Common;
using BelneVel.SignalConnection.KrcIoAdapter.MpAdapter.DataProvider;

namespace BelneVel.SignalConnection.KrcIoAdapter.MpAdapter.Nodes
{
    internal class MpVariable : IMpVariable, IIOSignal, IDisposable
    {
        private readonly MpNodeBase parent;

        /// <summary>
        /// Replaced through OriginalVariable when the COM reference goes stale; the reference held
        /// at the time is released in Dispose.
        /// </summary>
        private Variable originalVariable;

        private int id;
        private string name;
        private string proConOSName;
        private string fullName;
        private string description;
        private IecType iecType;
        private int usedBitWidth;
        private bool disabled;
        private string address;
        private int bitOffset;
        /// <summary>
        /// Null means not yet computed; -1 after computation means no segment matched.
        /// </summary>
        private int? segmentId;
        private bool pddFlag;
        private string typeName;
        private bool isArray;
        private string arrayElementType;
        private IList<int> arrayIndices;

        private bool disposed;

        public MpVariable(MpNodeBase parent, Variable originalVariable)
        {
            this.parent = parent;
            this.originalVariable = originalVariable;

            // Starts as both directions; SetIODirection can narrow it later.
            this.IOType = IOType.Input | IOType.Output;

            this.disposed = false;
            bool nameChanged;
            // The name-change flag only matters on later refreshes, so it is discarded here.
            this.RefreshValues(out nameChanged);
        }

        ~MpVariable()
        {
            this.Dispose(false);
        }

        public int Id
        {
            get
            {
                return this.id;
            }
        }

        public string Name
        {
            get
            {
                return this.name;
            }
        }

        public string ProConOSName
        {
            get
            {
                return this.proConOSName;
            }
        }

        public string FullName
        {
            get
            {
                return this.fullName;
            }
        }

        public string Description
        {
            get
            {
                return this.description;
            }
        }

        public string SignalProviderSystemName
        {
            get
            {
                // A fixed identifier, reported the same for every variable of this class.
                return "Syritia.SignalConnection.Adapter.MP.MPSignalAdapter";
            }
        }

        public IecType DataType
        {
            get
            {
                return this.iecType;
            }
        }

        public IOType IOType { get; private set; }

        public int UsedBitWidth
        {
            get
            {
                return this.usedBitWidth;
            }
        }

        public bool IsSafeSignal
        {
            get
            {
                return false;
            }
        }

        public bool Disabled
        {
            get
            {
                return this.disabled;
            }
        }

        public string Address
        {
            get
            {
                return this.address;
            }
            set
            {
                if (this.address == value)
                {
                    return;
                }

                this.address = value;
                // Written through the OriginalVariable getter, so a stale COM reference is
                // replaced first; the bit offset and the cached segment are then recomputed from
                // the new address.
                this.OriginalVariable.IecAddress = value;
                this.RefreshBitOffset();
            }
        }

        public bool PddFlag
        {
            get
            {
                return this.pddFlag;
            }
            set
            {
                if (this.pddFlag == value)
                {
                    return;
                }

                this.pddFlag = value;
                // Written to the COM object through the getter, which re-resolves a stale
                // reference first.
                this.OriginalVariable.PDD = value;
            }
        }

        public string TypeName
        {
            get
            {
                return this.typeName;
            }
        }

        public bool IsArray
        {
            get
            {
                return this.isArray;
            }
        }

        public string ArrayElementType
        {
            get
            {
                return this.arrayElementType;
            }
        }

        public IList<int> ArrayIndices
        {
            get
            {
                return this.arrayIndices;
            }
        }

        public IMpNode Parent
        {
            get
            {
                return this.parent;
            }
        }

        public int SegmentId
        {
            get
            {
                // The first access after construction or an address change runs the segment
                // lookup; the result is cached, including -1 for no segment.
                if (!this.segmentId.HasValue)
                {
                    // determine segment id
                    var segment = this.GetSegment();
                    this.segmentId = segment == null ? -1 : segment.SegmentId;
                }

                if (this.segmentId.HasValue)
                {
                    return this.segmentId.Value;
                }

                return -1;
            }
        }

        public int BitOffset
        {
            get
            {
                return this.bitOffset;
            }
        }

        public bool IsFixed
        {
            get
            {
                return false;
            }
        }

        public Variable OriginalVariable
        {
            get
            {
                // The name check skips the lookup while no values have been read yet. Only a
                // variable group parent or a PDD variables parent can resolve the name; with any
                // other parent, the stale reference is returned unchanged.
                if (!this.originalVariable.IsMpObjectValid() && this.name != null)
                {
                    var parentAsVariablesGroupNode = this.parent as VariablesGroupNode;
                    if (parentAsVariablesGroupNode != null)
                    {
                        this.originalVariable = parentAsVariablesGroupNode.OriginalGroup.Variables.Item(this.name);
                    }
                    else
                    {
                        var parentAsPddVariablesNode = this.parent as PddVariablesNode;
                        if (parentAsPddVariablesNode != null)
                        {
                            this.originalVariable = parentAsPddVariablesNode.Resource.Variables.Item(this.name);
                        }
                    }
                }

                return this.originalVariable;
            }
        }

        public void RefreshValues(out bool nameChanged)
        {
            // Read through the getter so a stale reference is resolved again before any property
            // is read.
            var var = this.OriginalVariable;

            this.id = var.Id;
            // Also true on the first call when the COM name is not null, since the cached name
            // starts as null.
            nameChanged = this.name != var.Name;
            this.name = var.Name;
            // For a variable named Speed this gives @GV.Speed.
            this.proConOSName = "@GV." + this.name;

            var parentAsVariablesGroupNode = this.parent as VariablesGroupNode;
            if (parentAsVariablesGroupNode != null)
            {
                // Inside a group, the full name uses the logical name of the group's parent; under
                // a PDD node it uses that node's own logical name. With any other parent, the
                // previous value is kept.
                this.fullName = parentAsVariablesGroupNode.Parent.LogicalName + "/" + var.Name;
            }
            else
            {
                var parentAsPddVariablesNode = this.parent as PddVariablesNode;
                if (parentAsPddVariablesNode != null)
                {
                    this.fullName = parentAsPddVariablesNode.LogicalName + "/" + var.Name;
                }
            }

            this.description = var.Comment;
            this.disabled = var.Disabled;
            this.address = var.IecAddress;
            this.pddFlag = var.PDD;

            this.RefreshDataType();
            this.RefreshBitOffset();
        }

        public void RefreshDataType()
        {
            var var = this.OriginalVariable;

            this.typeName = var.DataType;

            // A recognised primitive type gets its bit width. Anything else, such as arrays,
            // structures or unknown names, is looked up in the project's type declarations and
            // gets width 0.
            this.iecType = ConvertToIecType(var.DataType);
            if (this.iecType != IecType.None)
            {
                // this variable is a primitive type
                this.isArray = false;
                this.arrayElementType = null;
                this.arrayIndices = new List<int>(0);

                this.usedBitWidth = ConnectionHelper.GetBitSizeFromIecType(this.DataType);
            }
            else
            {
                var typeDetail = this.GetTypeDeclaration(this.typeName);
                if (typeDetail != null && typeDetail.IsArray)
                {
                    // this variable is an array
                    this.isArray = true;
                    this.arrayElementType = typeDetail.ArrayElementType;
                    // Shares the declaration's index list rather than copying it.
                    this.arrayIndices = typeDetail.ArrayIndices;

                    var sb = new StringBuilder();
                    foreach (var didx in typeDetail.ArrayIndices)
                    {
                        if (sb.Length > 0)
                        {
                            sb.Append(",");
                        }

                        sb.Append(didx);
                    }

                    // Replaces the declared type name with the element type and the dimension
                    // sizes. For example, INT with sizes [4, 5] becomes INT[4,5].
                    this.typeName = typeDetail.ArrayElementType + "[" + sb?.ToString() + "]";
                }
                else
                {
                    this.isArray = false;
                    this.arrayElementType = null;
                    this.arrayIndices = new List<int>(0);
                }

                this.usedBitWidth = 0;
            }
        }

        public void SetIODirection(IOType direction, bool raiseChangedEvent)
        {
            this.IOType = direction;

            if (this.Parent != null && this.Parent.Owner != null)
            {
                var data = this.Parent.Owner as MpConnectionData;
                // The project is flagged as modified only when the caller asks for it and the
                // owner exposes a tool; the direction changes in every case.
                if (data?.Tool != null && raiseChangedEvent)
                {
                    data.Tool.CurrentProjectModified = true;
                }
            }
        }

        public IMpIOConfiguration GetSegment()
        {
            // Locally declared (not mapped) variables don't have a bit offset
            if (this.BitOffset < 0)
            {
                return null;
            }

            IList<IMpIOConfiguration> segments;
            // Addresses starting with %I, in any letter case, search the input segments; every
            // other mapped address searches the output segments.
            if (this.Address.StartsWith("%I", StringComparison.InvariantCultureIgnoreCase))
            {
                segments = this.parent.Owner.Project.IOConfiguration.InputConfigurations;       
            }
            else
            {
                segments = this.parent.Owner.Project.IOConfiguration.OutputConfigurations;
            }

            // Without a segment list there is no result. Otherwise the bit offset is reduced to
            // its byte, for example bit 83 gives byte 10 (83 >> 3), and the first segment whose
            // range StartByte..StartByte+Length−1 contains it is returned. A segment with
            // StartByte 8 and Length 4 covers bytes 8 to 11 and matches.
            if (segments == null)
            {
                return null;
            }

            // determine byte
            int startByte = this.BitOffset >> 3;

            // find matching segment
            return segments.FirstOrDefault(e => e.StartByte <= startByte && startByte <= e.StartByte + e.Length - 1);
        }

        public void Dispose()
        {
            if (!this.disposed)
            {
                this.Dispose(true);
            }
        }

        internal static IecType ConvertToIecType(string dataType)
        {
            IecType mappedType = IecType.None;
            // Matching is exact and case-sensitive; any other string, including lowercase names
            // and declared types, maps to IecType.None.
            switch (dataType)
            {
                case "BOOL":
                    mappedType = IecType.Bool;
                    break;
                case "SINT":
                    mappedType = IecType.Sint;
                    break;
                case "INT":
                    mappedType = IecType.Int;
                    break;
                case "DINT":
                    mappedType = IecType.Dint;
                    break;
                case "LINT":
                    mappedType = IecType.Lint;
                    break;
                case "USINT":
                    mappedType = IecType.Usint;
                    break;
                case "UINT":
                    mappedType = IecType.Uint;
                    break;
                case "UDINT":
                    mappedType = IecType.Udint;
                    break;
                case "ULINT":
                    mappedType = IecType.Ulint;
                    break;
                case "REAL":
                    mappedType = IecType.Real;
                    break;
                case "LREAL":
                    mappedType = IecType.Lreal;
                    break;
                case "TIME":
                    mappedType = IecType.Time;
                    break;
                case "DATE":
                    mappedType = IecType.Date;
                    break;
                case "TIME_OF_DAY":
                    mappedType = IecType.TimeOfDay;
                    break;
                case "DATE_AND_TIME":
                    mappedType = IecType.DateAndTime;
                    break;
                case "STRING":
                    mappedType = IecType.String;
                    break;
                case "BYTE":
                    mappedType = IecType.Byte;
                    break;
                case "WORD":
                    mappedType = IecType.Word;
                    break;
                case "DWORD":
                    mappedType = IecType.Dword;
                    break;
                case "LWORD":
                    mappedType = IecType.Lword;
                    break;
            }

            return mappedType;
        }

        protected virtual void Dispose(bool disposing)
        {
            // Only dispose if we have not been disposed yet
            if (this.disposed)
            {
                return;
            }

            // Releases the reference currently held, which may be a re-fetched one rather than the
            // object passed to the constructor.
            Marshal.ReleaseComObject(this.originalVariable);
            this.disposed = true;
        }

        private IMpDataType GetTypeDeclaration(string type)
        {
            if (this.Parent == null || this.Parent.Owner == null)
            {
                return null;
            }
            
            IMpDataType r;
            // A missing type leaves r null, which RefreshDataType treats as a non-array.
            this.Parent.Owner.Project.DataTypes.TryGetValue(type, out r);
            return r;
        }

        private void RefreshBitOffset()
        {
            // Reset first, so every early return leaves -1 (no offset) and forces the segment to
            // be looked up again.
            this.bitOffset = -1;
            this.segmentId = null;
            if (string.IsNullOrEmpty(this.address))
            {
                return;
            }

            // variables that are declared but not mapped, have address "%M"
            if (this.address.StartsWith("%M", StringComparison.InvariantCultureIgnoreCase))
            {
                return;
            }

            // extract numerical characters
            var sb = new StringBuilder();
            // Keeps only digits and dots, so %IX10.3 gives 10.3 and %IB5 gives 5.
            foreach (char c in this.address)
            {
                if (char.IsDigit(c) || c == '.')
                {
                    sb.Append(c);
                }
            }

            if (sb.Length == 0)
            {
                return;
            }

            // Byte times 8 plus the bit: 10.3 gives 83 and 5 gives 40. With more than two parts,
            // only the first two are used.
            var arr = sb.ToString().Split('.');
            if (arr.Length == 1)
            {
                this.bitOffset = int.Parse(arr[0]) * 8;
            }
            else
            {
                this.bitOffset = (int.Parse(arr[0]) * 8) + int.Parse(arr[1]);
            }

            this.segmentId = null;
        }
    }
}
