namespace Landalia.TechnologyCore
{
    /// <summary>
    /// An inline form that adapts its parameters to the configuration before it is used.
    /// </summary>
    public interface IConfigurableInlineForm
    {
        /// <summary>Applies the configuration to the parameters.</summary>
        void Configure();
    }
}
