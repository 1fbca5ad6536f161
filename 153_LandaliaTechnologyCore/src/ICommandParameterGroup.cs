namespace Landalia.TechnologyCore
{
    using System;

    /// <summary>
    /// ICommandParameterGroup contract of the inline-form core.
    /// </summary>
    public interface ICommandParameterGroup : ICommandParameter, IOwnedCommandParameter, IRequiresValidationContext
    {
        /// <summary>Occurs when a parameter was added to the group.</summary>
        event EventHandler<ParameterEventArgs> ParameterAdded;

        /// <summary>Occurs when a parameter was removed from the group.</summary>
        event EventHandler<ParameterEventArgs> ParameterRemoved;
    }
}
