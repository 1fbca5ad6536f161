namespace Landalia.TechnologyCore
{
    /// <summary>
    /// ICommandParameterReference contract of the inline-form core.
    /// </summary>
    public interface ICommandParameterReference : ICommandParameter, IOwnedCommandParameter, IRequiresValidationContext
    {
        /// <summary>Gets the parameter whose value this parameter reads and writes.</summary>
        ICommandParameter ReferencedParameter { get; }
    }
}
