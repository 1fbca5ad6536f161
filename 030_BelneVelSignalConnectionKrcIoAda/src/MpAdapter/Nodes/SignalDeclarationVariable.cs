// ReSharper disable once RedundantUsingDirective
namespace BelneVel.SignalConnection.KrcIoAdapter.MpAdapter.Nodes
{
    using System.Collections.Generic;
    using System.Linq;

    using Syritia.SignalConnection;

    using BelneVel.Atoms.Device;
    using BelneVel.AtomsServices.ExtensionMethods;
    using BelneVel.SignalConnection.Common;

    /// <summary>
    /// Adapts one ISignalDeclaration into an IMpVariable for a SignalGroupNode. Core values come
    /// straight from the declaration. Every other value is read from a named property only when
    /// ContainsProperty reports it; otherwise a default applies. Only Address, PddFlag and IOType
    /// can change after construction.
    /// </summary>
    public class SignalDeclarationVariable : IMpVariable
    {
        /// <summary>
        /// Held as SignalGroupNode rather than IMpNode because GetSegment reaches the project IO
        /// configuration through parent.Owner.
        /// </summary>
        private readonly SignalGroupNode parent;

        public SignalDeclarationVariable(SignalGroupNode parent, ISignalDeclaration signalDeclaration)
        {
            this.parent = parent;

            Name = signalDeclaration.DisplayName;
            Description = signalDeclaration.Description;

            DataType = ConversionHelper.ToSignalConnection(signalDeclaration.IecType);
            IOType = ConversionHelper.ToSignalConnection(signalDeclaration.IOType);
            Address = signalDeclaration.Address;
            // Fallbacks: FullName and ProConOSName fall back to the display name, TypeName to the
            // DataType text and ArrayIndices to a new empty list. Boolean flags default to false
            // because && skips the read when the property is absent.
            FullName = signalDeclaration.ContainsProperty("FullName") ? signalDeclaration.GetPropertyValue<string>("FullName") : Name;
            UsedBitWidth = signalDeclaration.ContainsProperty("UsedBitWidth") ? signalDeclaration.GetPropertyValue<int>("UsedBitWidth") : 0;
            IsSafeSignal = signalDeclaration.ContainsProperty("IsSafeSignal") && signalDeclaration.GetPropertyValue<bool>("IsSafeSignal");
            Id = signalDeclaration.ContainsProperty("Id") ? signalDeclaration.GetPropertyValue<int>("Id") : 0;
            Disabled = signalDeclaration.ContainsProperty("Disabled") && signalDeclaration.GetPropertyValue<bool>("Disabled");
            TypeName = signalDeclaration.ContainsProperty("TypeName") ? signalDeclaration.GetPropertyValue<string>("TypeName") : DataType.ToString();
            IsArray = signalDeclaration.ContainsProperty("IsArray") && signalDeclaration.GetPropertyValue<bool>("IsArray");
            ArrayElementType = signalDeclaration.ContainsProperty("ArrayElementType") ? signalDeclaration.GetPropertyValue<string>("ArrayElementType") : null;
            ArrayIndices = signalDeclaration.ContainsProperty("ArrayIndices") ? signalDeclaration.GetPropertyValue<IList<int>>("ArrayIndices") : new List<int>(0);
            PddFlag = signalDeclaration.ContainsProperty("PddFlag") && signalDeclaration.GetPropertyValue<bool>("PddFlag");
            ProConOSName = signalDeclaration.ContainsProperty("ProConOSName") ? signalDeclaration.GetPropertyValue<string>("ProConOSName") : Name;
            // A missing SegmentId or BitOffset becomes -1; GetSegment treats a negative BitOffset
            // as having no segment.
            SegmentId = signalDeclaration.ContainsProperty("SegmentId") ? signalDeclaration.GetPropertyValue<int>("SegmentId") : -1;
            BitOffset = signalDeclaration.ContainsProperty("BitOffset") ? signalDeclaration.GetPropertyValue<int>("BitOffset") : -1;
            IsFixed = signalDeclaration.ContainsProperty("IsFixed") && signalDeclaration.GetPropertyValue<bool>("IsFixed");
        }

        public IMpNode Parent { get { return parent; } }
        /// <summary>
        /// The same provider system name that MpSegmentVariable uses, returned here as a constant.
        /// </summary>
        public string SignalProviderSystemName { get { return "Syritia.SignalConnection.Adapter.MP.MPSignalAdapter"; } }
        public string Name { get; private set; }
        public string FullName { get; private set; }
        public string Description { get; private set; }
        public IecType DataType { get; private set; }
        public IOType IOType { get; private set; }
        public string Address { get; set; }
        public int UsedBitWidth { get; private set; }
        public bool IsSafeSignal { get; private set; }
        public int Id { get; private set; }
        public bool Disabled { get; private set; }
        public string TypeName { get; private set; }
        public bool IsArray { get; private set; }
        public string ArrayElementType { get; private set; }
        public IList<int> ArrayIndices { get; private set; }
        public bool PddFlag { get; set; }
        public string ProConOSName { get; private set; }
        public int SegmentId { get; private set; }
        public int BitOffset { get; private set; }
        public bool IsFixed { get; private set; }

        /// <summary>
        /// Only reassigns IOType; GetSegment's choice between input and output lists depends on
        /// Address, not on this value.
        /// </summary>
        public void SetIODirection(IOType direction, bool raiseChangedEvent)
        {
            IOType = direction;
        }

        public IMpIOConfiguration GetSegment()
        {
            if (BitOffset < 0)
            {
                return null;
            }
            IList<IMpIOConfiguration> list;
            // An address beginning with "%I" in any letter case searches the input configurations;
            // every other address searches the output configurations.
            if (Address.StartsWith("%I", System.StringComparison.InvariantCultureIgnoreCase))
            {
                list = parent.Owner.Project.IOConfiguration.InputConfigurations;
            }
            else
            {
                list = parent.Owner.Project.IOConfiguration.OutputConfigurations;
            }
            if (list == null)
            {
                return null;
            }

            // Shifting right by 3 turns the bit offset into a byte index, e.g. BitOffset 83 gives
            // byte 10. An entry with StartByte 8 and Length 4 covers bytes 8 through 11 and
            // matches. The first covering entry in list order is returned, or null if none covers
            // the byte.
            var searchByte = BitOffset >> 3;
            return list.FirstOrDefault(e => e.StartByte <= searchByte && searchByte <= (e.StartByte + e.Length -1));
        }
    }
}
