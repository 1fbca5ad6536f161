namespace LanviTix.SafetyConfiguration.Contracts.Modeling
{
    /// <summary>
    /// Provides primitive management and modifications for the safety monitoring spheres
    /// </summary>
    public interface IToolSphereTemplateWrapper : IFeatureTemplateWrapper
    {
        /// <summary>
        /// The sphere is defined by this radius together with the inherited position.
        /// </summary>
        double GetRadius();
    }
}
