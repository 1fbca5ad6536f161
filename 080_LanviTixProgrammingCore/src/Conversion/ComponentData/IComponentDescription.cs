using TelveVo.Create3D;

namespace LanviTix.ProgrammingCore.Conversion.ComponentData
{
    /// <summary>
    /// Represents a description of a component that is related to an
    /// IProgramConversionContext.
    /// </summary>
    public interface IComponentDescription
    {
        /// <summary>
        /// Gets the SimComponent.
        /// </summary>
        ISimComponent Component { get; }

        /// <summary>
        /// Gets the component type.
        /// </summary>
        ComponentType ComponentType { get; }

        /// <summary>
        /// Gets the servo controller.
        /// </summary>
        IServoController Controller { get; }

        /// <summary>
        /// Gets the flange node.
        /// </summary>
        ISimNode FlangeNode { get; }

        /// <summary>
        /// Gets the KSS_Mech_Type. If this value is unknown an empty is returned.
        /// </summary>
        string KssMechType { get; }
    }
}
