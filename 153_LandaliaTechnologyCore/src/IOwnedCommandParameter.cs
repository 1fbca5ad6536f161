namespace Landalia.TechnologyCore
{
    /// <summary>
    /// A parameter that learns the container it was added to.
    /// </summary>
    public interface IOwnedCommandParameter
    {
        /// <summary>Sets the container that holds the parameter.</summary>
        void SetOwner(IParameterContainer owner);
    }
}
