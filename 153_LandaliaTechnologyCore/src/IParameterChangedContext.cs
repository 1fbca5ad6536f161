namespace Landalia.TechnologyCore
{
    /// <summary>
    /// IParameterChangedContext contract of the inline-form core.
    /// </summary>
    public interface IParameterChangedContext
    {
        /// <summary>Gets the value before the change.</summary>
        object PreviousValue { get; }

        /// <summary>Gets the parameter that changed.</summary>
        ICommandParameter Parameter { get; }
    }
}
