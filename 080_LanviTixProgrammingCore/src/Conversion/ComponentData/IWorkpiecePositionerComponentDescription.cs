namespace LanviTix.ProgrammingCore.Conversion.ComponentData
{
    /// <summary>
    /// Represents a description of a workpiece positioner component that is related to an
    /// IProgramConversionContext.
    /// </summary>
    public interface IWorkpiecePositionerComponentDescription : IComponentDescription
    {
        /// <summary>
        /// Gets a value indicating whether the workpiece positionier component
        /// has multiple flange nodes.
        /// </summary>
        bool HasMultipleFlangeNodes
        {
            // When true, one component can yield several descriptions, one for each flange node.
            get;
        }
    }
}
