using TelveVo.Create3D;

namespace LanviTix.SafetyConfiguration.Contracts.Modeling 
{ 
    /// <summary>
    /// Provides primitive management and modifications for the cartesian variant of the safety monitoring spaces
    /// </summary>
    public interface ISpaceCartesianTemplateWrapper : IFeatureTemplateWrapper
    {
        Vector3 GetDimension();

        /// <summary>
        /// Gives the full world transform, while GetPosition from the base gives only the position.
        /// </summary>
        Matrix GetTransformationInWorld();
    }
}
