/*
 * Identifies one variant of a machine by name, controller generation, firmware type, firmware
 * version and supply voltage. Equality, hashing and ordering all use the same five values, so
 * instances work as dictionary keys and sort keys. The firmware version text is parsed once at
 * construction into a Version that is never null.
 */
namespace Landalia.MachineConfig.Model
{
    using System;

    /// <summary>The values that tell the variants of one machine apart; equal when all values are equal.</summary>
    public class MachineVariantIdentifier : IEquatable<MachineVariantIdentifier>, IComparable<MachineVariantIdentifier>
    {
        public MachineVariantIdentifier(string name, ControllerGeneration controllerGeneration, FirmwareType firmwareType, string firmwareVersion, SupplyVoltage supplyVoltage)
        {
            this.Name = name;
            this.ControllerGeneration = controllerGeneration;
            this.FirmwareType = firmwareType;
            // Parsing here means FirmwareVersion is never null, which Equals, GetHashCode and
            // CompareTo rely on.
            this.FirmwareVersion = ParseVersion(firmwareVersion);
            this.SupplyVoltage = supplyVoltage;
        }

        public string Name { get; }

        public ControllerGeneration ControllerGeneration { get; }

        public FirmwareType FirmwareType { get; }

        /// <summary>Gets the firmware version; 0.0 when the version text is empty or not a version.</summary>
        public Version FirmwareVersion { get; }

        public SupplyVoltage SupplyVoltage { get; }

        /// <summary>Gets the name followed by the controller values, e.g. "R1 (Krc4, Kss 8.7, N400)".</summary>
        public string GetDisplayName()
        {
            return $"{this.Name} ({this.ControllerGeneration}, {this.FirmwareType} {this.FirmwareVersion}, {this.SupplyVoltage})";
        }

        public bool Equals(MachineVariantIdentifier other)
        {
            // Name is compared ordinally and case-sensitively; Version's == compares component
            // values, not references.
            return other != null
                   && this.Name == other.Name
                   && this.ControllerGeneration == other.ControllerGeneration
                   && this.FirmwareType == other.FirmwareType
                   && this.FirmwareVersion == other.FirmwareVersion
                   && this.SupplyVoltage == other.SupplyVoltage;
        }

        public override bool Equals(object obj) => this.Equals(obj as MachineVariantIdentifier);

        public override int GetHashCode()
        {
            // Combines the name and version hashes with factor 31 and packs the three enums into
            // one int with shifts and xor. Arithmetic overflow wraps silently in the default
            // unchecked context. A null name hashes like an empty one.
            return ((this.Name ?? string.Empty).GetHashCode() * 31 + this.FirmwareVersion.GetHashCode()) * 31
                   + ((int)this.ControllerGeneration << 16 ^ (int)this.FirmwareType << 8 ^ (int)this.SupplyVoltage);
        }

        /// <summary>
        /// Two nulls are equal; a null and an instance are not.
        /// </summary>
        public static bool operator ==(MachineVariantIdentifier left, MachineVariantIdentifier right) => left?.Equals(right) ?? right is null;

        public static bool operator !=(MachineVariantIdentifier left, MachineVariantIdentifier right) => !(left == right);

        /// <summary>Orders by name, then controller generation, firmware type, firmware version and supply voltage.</summary>
        public int CompareTo(MachineVariantIdentifier other)
        {
            if (other is null)
            {
                // null sorts before every instance.
                return 1;
            }

            // CompareOrdinal sorts a null name before any non-null name.
            int result = string.CompareOrdinal(this.Name, other.Name);
            // Enums compare by their underlying values, not by their names.
            if (result == 0) result = this.ControllerGeneration.CompareTo(other.ControllerGeneration);
            if (result == 0) result = this.FirmwareType.CompareTo(other.FirmwareType);
            if (result == 0) result = this.FirmwareVersion.CompareTo(other.FirmwareVersion);
            if (result == 0) result = this.SupplyVoltage.CompareTo(other.SupplyVoltage);
            return result;
        }

        public override string ToString() => this.GetDisplayName();

        internal static Version ParseVersion(string version)
        {
            // Example: "8.7" gives 8.7, while "8", an empty string and null all give 0.0, because
            // Version.TryParse needs at least major and minor.
            return Version.TryParse(version, out Version result) ? result : new Version(0, 0);
        }
    }
}
