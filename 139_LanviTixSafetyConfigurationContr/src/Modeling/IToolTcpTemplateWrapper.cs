namespace LanviTix.SafetyConfiguration.Contracts.Modeling
{
    /// <summary>
    /// Provides primitive management and modifications for the safety tool's TCP frame
    /// </summary>
    public interface IToolTcpTemplateWrapper : IFeatureTemplateWrapper
    {
    }
}
