namespace Landalia.TechnologyCore
{
    /// <summary>
    /// A parameter that reads and writes a part of another parameter's value (e.g. the velocity inside the PDAT).
    /// </summary>
    public interface ICommandParameterReference : ICommandParameter, IOwnedCommandParameter, IRequiresValidationContext
    {
        /// <summary>Gets the parameter whose value this parameter reads and writes.</summary>
        ICommandParameter ReferencedParameter { get; }
    }
}
