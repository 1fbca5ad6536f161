namespace Landalia.TechnologyCore
{
    using System;

    /// <summary>
    /// A parameter whose value is a parameter container of its own (e.g. motion sync, triggers).
    /// </summary>
    public interface ICommandParameterGroup : ICommandParameter, IOwnedCommandParameter, IRequiresValidationContext
    {
        /// <summary>Occurs when a parameter was added to the group.</summary>
        event EventHandler<ParameterEventArgs> ParameterAdded;

        /// <summary>Occurs when a parameter was removed from the group.</summary>
        event EventHandler<ParameterEventArgs> ParameterRemoved;
    }
}
