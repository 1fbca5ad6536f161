using TelveVo.Create3D;

namespace LanviTix.SafetyConfiguration.Contracts.Modeling
{
    /// <summary>
    /// Provides primitive management and modifications for the safety modeling features
    /// </summary>
    public interface IFeatureTemplateWrapper
    {
        /// <summary>
        /// Base of the sphere and cartesian space wrappers; it holds the position, and size lives
        /// in the derived types.
        /// </summary>
        Vector3 GetPosition();

        void Select();
    }
}
