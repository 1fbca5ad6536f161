using Landalia.MachineConfig.Model;

namespace Landalia.MachineConfig
{
    /// <summary>
    /// Specifies how the <see cref="MachineVariant"/> instance is selected when access the internal machine variants list.
    /// </summary>
    public enum VariantSelectionMode
    {
        /// <summary>
        /// Selects that a machine variant is match also when the the given supply voltage value or firmware type does not match but is compatible to the given value.
        /// </summary>
        InlcludeCompatible = 0,


        /// <summary>
        /// Select only the machine variant when the given name, controller generation, firmware type and supply voltage match exactly.
        /// </summary>
        ExactMatch = 1,

        // Parsed by name from KinematicMachineSelectionMode.None.
        None = InlcludeCompatible,

        // Parsed by name from KinematicMachineSelectionMode.Exact and .Strict (names of ExactMatch).
        Exact = ExactMatch,
        Strict = ExactMatch
    }
}
