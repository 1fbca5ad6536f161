namespace Landalia.TechnologyCore
{
    /// <summary>
    /// What a parameter-changed callback of an inline form gets: the parameter and its previous value.
    /// </summary>
    public interface IParameterChangedContext
    {
        /// <summary>Gets the value before the change.</summary>
        object PreviousValue { get; }

        /// <summary>Gets the parameter that changed.</summary>
        ICommandParameter Parameter { get; }
    }
}
