namespace Landalia.TechnologyCore
{
    /// <summary>
    /// IOwnedCommandParameter contract of the inline-form core.
    /// </summary>
    public interface IOwnedCommandParameter
    {
        /// <summary>Sets the container that holds the parameter.</summary>
        void SetOwner(IParameterContainer owner);
    }
}
