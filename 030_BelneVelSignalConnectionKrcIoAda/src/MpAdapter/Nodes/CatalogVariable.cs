/*
 * Adapts a catalog signal declaration to the variable interface used by the connection nodes. The
 * constructor copies the declaration's basic fields. It fills the remaining ones from optional
 * named properties, falling back to defaults when a property is absent. It splits the address into
 * a segment id and a bit offset. These property names and the byte.bit@segment address form are
 * the ones SignalConverter writes, so a variable converted there and read back here keeps the
 * values written. Only IOType, Address and PddFlag can change after construction.
 */
namespace BelneVel.SignalConnection.KrcIoAdapter.MpAdapter.Nodes
{
    using System.Collections.Generic;
    using System.Linq;

    using global::BelneVel.AtomsServices.ExtensionMethods;
    using global::BelneVel.Atoms.Device;
    using global::BelneVel.SignalConnection.Common;

    public class CatalogVariable : global::BelneVel.SignalConnection.Common.IMpVariable
    {
        #region Fields

        /// <summary>
        /// Name takes the declaration's display name, while FullName takes its Name; the parent is
        /// only stored, and is used later by GetSegment.
        /// </summary>
        public CatalogVariable(IMpNode parent, ISignalDeclaration signalDeclaration)
        {
            this.Parent = parent;
            this.Name = signalDeclaration.DisplayName;
            this.Description = signalDeclaration.Description;
            this.DataType = signalDeclaration.IecType.ToSignalConnection();
            this.IOType = signalDeclaration.IOType.ToSignalConnection();
            this.Address = signalDeclaration.Address;
            this.FullName = signalDeclaration.Name;

            // The default width is the bit size of the converted IEC type; it is used only when
            // the declaration has no UsedBitWidth property.
            this.UsedBitWidth = GetUsedBitWidth(signalDeclaration, ConnectionHelper.GetBitSizeFromIecType(this.DataType));
            this.IsSafeSignal = false;
            this.Id = 0;
            this.Disabled = false;

            // The default type name is the enum name of DataType; the DataType assignment above
            // must come first.
            this.TypeName = GetTypeName(signalDeclaration, this.DataType.ToString());

            this.IsArray = GetIsArray(signalDeclaration, false);
            this.ArrayElementType = GetArrayElementType(signalDeclaration, null);
            // Each missing array property falls back separately: not an array, no element type, an
            // empty index list.
            this.ArrayIndices = GetArrayIndices(signalDeclaration, new List<int>(0));

            // The flag is set only when the PddFlag property exists and is true.
            this.PddFlag = IsPddVariable(signalDeclaration);

            // The default runtime name prefixes the display name, so Name Speed gives @GV.Speed.
            this.ProConOSName = GetProConOSName(signalDeclaration, "@GV." + this.Name);

            this.IsFixed = true;

            // Addresses look like byte.bit@segment or byte@segment. Example: 12.3@5 gives
            // SegmentId 5 and BitOffset 12*8+3 = 99; 12@5 gives 96. Only the first two split parts
            // are read, and int.Parse throws FormatException on a non-numeric part.
            if (!string.IsNullOrEmpty(this.Address) && this.Address.Contains("@"))
            {
                var parts = this.Address.Split('@');
                this.SegmentId = int.Parse(parts[1]);
                if (parts[0].Contains("."))
                {
                    var parts2 = parts[0].Split('.');
                    this.BitOffset = int.Parse(parts2[0]) * 8 + int.Parse(parts2[1]);
                }
                else
                {
                    this.BitOffset = int.Parse(parts[0]) * 8;
                }
            }
            else
            {
                // -1 marks an address with no segment; SignalConverter turns BitOffset -1 back
                // into an empty address.
                this.SegmentId = -1;
                this.BitOffset = -1;
            }
        }
        #endregion

        #region IGlobalSignal implementation

        /// <inheritdoc />
        public IMpNode Parent { get; private set; }

        /// <inheritdoc />
        public string SignalProviderSystemName
        {
            get
            {
                return "Syritia.SignalConnection.Adapter.MP.MPSignalAdapter";
            }
        }

        /// <inheritdoc />
        public string Name { get; private set; }

        /// <inheritdoc />
        public string FullName { get; private set; }

        /// <inheritdoc />
        public string Description { get; private set; }

        /// <inheritdoc />
        public Syritia.SignalConnection.IecType DataType { get; private set; }

        /// <inheritdoc />
        public Syritia.SignalConnection.IOType IOType { get; private set; }

        /// <inheritdoc />
        public string Address { get; set; }

        /// <inheritdoc />
        public int UsedBitWidth { get; private set; }

        /// <inheritdoc />
        public bool IsSafeSignal { get; private set; }

        /// <inheritdoc />
        public int Id { get; private set; }

        /// <inheritdoc />
        public bool Disabled { get; private set; }
        #endregion

        #region IMpVariable implementation

        /// <inheritdoc />
        public string TypeName { get; private set; }

        /// <inheritdoc />
        public bool IsArray { get; private set; }

        /// <inheritdoc />
        public string ArrayElementType { get; private set; }

        /// <inheritdoc />
        public IList<int> ArrayIndices { get; private set; }

        /// <inheritdoc />
        public bool PddFlag { get; set; }

        /// <inheritdoc />
        public string ProConOSName { get; private set; }

        /// <inheritdoc />
        public int SegmentId { get; private set; }

        /// <inheritdoc />
        public int BitOffset { get; private set; }

        /// <inheritdoc />
        public bool IsFixed { get; private set; }

        /// <summary>
        /// True only when the PddFlag property exists and holds true. CatalogPddVariablesNode uses
        /// it to pick signals, and the constructor uses it for PddFlag.
        /// </summary>
        public static bool IsPddVariable(ISignalDeclaration signalDeclaration)
        {
            return signalDeclaration.ContainsProperty("PddFlag") && signalDeclaration.GetPropertyValue<bool>("PddFlag");
        }
        #endregion

        #region Implementation of ISignalConnection

        /// <inheritdoc />
        public void SetIODirection(Syritia.SignalConnection.IOType direction, bool raiseChangedEvent)
        {
            // Changing the direction also changes which configuration list GetSegment searches.
            this.IOType = direction;
        }

        /// <summary>
        /// Input searches the input configurations; every other direction, Both included, searches
        /// the output configurations. Returns the first entry whose SegmentId matches, or null when
        /// none matches.
        /// </summary>
        public IMpIOConfiguration GetSegment()
        {
            if (this.IOType == Syritia.SignalConnection.IOType.Input)
            {
                return this.Parent.Owner.Project.IOConfiguration.InputConfigurations.FirstOrDefault(i => i.SegmentId == this.SegmentId);
            }

            return this.Parent.Owner.Project.IOConfiguration.OutputConfigurations.FirstOrDefault(i => i.SegmentId == this.SegmentId);
        }
        #endregion

        #region Private help methods
        /// <summary>
        /// Each helper below returns the named property's value when the declaration has that
        /// property, and the given default otherwise.
        /// </summary>
        private static int GetUsedBitWidth(ISignalDeclaration signalDeclaration, int defaultValue)
        {
            if (!signalDeclaration.ContainsProperty("UsedBitWidth"))
            {
                return defaultValue;
            }

            return signalDeclaration.GetPropertyValue<int>("UsedBitWidth");
        }

        private static string GetTypeName(ISignalDeclaration signalDeclaration, string defaultValue)
        {
            if (!signalDeclaration.ContainsProperty("TypeName"))
            {
                return defaultValue;
            }

            return signalDeclaration.GetPropertyValue<string>("TypeName");
        }
        
        private static string GetProConOSName(ISignalDeclaration signalDeclaration, string defaultValue)
        {
            if (!signalDeclaration.ContainsProperty("ProConOSName"))
            {
                return defaultValue;
            }

            return signalDeclaration.GetPropertyValue<string>("ProConOSName");
        }

        private static IList<int> GetArrayIndices(ISignalDeclaration signalDeclaration, IList<int> defaultValue)
        {
            if (!signalDeclaration.ContainsProperty("ArrayIndices"))
            {
                return defaultValue;
            }

            return signalDeclaration.GetPropertyValue<IList<int>>("ArrayIndices");
        }

        private static string GetArrayElementType(ISignalDeclaration signalDeclaration, string defaultValue)
        {
            if (!signalDeclaration.ContainsProperty("ArrayElementType"))
            {
                return defaultValue;
            }

            return signalDeclaration.GetPropertyValue<string>("ArrayElementType");
        }

        private static bool GetIsArray(ISignalDeclaration signalDeclaration, bool defaultValue)
        {
            if (!signalDeclaration.ContainsProperty("IsArray"))
            {
                return defaultValue;
            }

            return signalDeclaration.GetPropertyValue<bool>("IsArray");
        }
        #endregion
    }
}
