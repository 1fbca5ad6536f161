using BelneVel.Atoms.KinematicMachine;
using BelneVel.MadaConfiguration.Parameters;
using BelneVel.AtomsServices.KinematicMachineServices;
using System.Diagnostics.CodeAnalysis;

namespace BelneVel.MadaConfiguration.Interfaces
{
    /// <summary>
    /// KRC parameters for an axis group. GroupType, MainAxisModel and WristAxisModel are
    /// enum-typed, so only the values of those enums can be set. The complexity suppression only
    /// reflects the long property list.
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity",
        Justification = "Interface mit vielen property Definitionen ist ok")]
    public interface IKinematicNodeGroupParametersKrc : IKinematicNodeGroupParameters, IParameters
    {
        /// <summary>
        /// Gets group type.
        /// </summary>
        IProperty<KinematicGroupType> GroupType { get; }

        /// <summary>
        /// Gets MainAxisModel parameter of the KinematicNodeGroup configuration
        /// </summary>
        IProperty<MainAxisModelType> MainAxisModel { get; }

        /// <summary>
        /// Gets WristAxisModel parameter of the KinematicNodeGroup configuration
        /// </summary>
        IProperty<WristAxisModelType> WristAxisModel { get; }
    }
}
