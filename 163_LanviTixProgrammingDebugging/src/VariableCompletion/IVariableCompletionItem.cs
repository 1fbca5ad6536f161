using BelneVel.Krl2.Contracts;

namespace LanviTix.Programming.Debugging.VariableCompletion
{
    /// <summary>
    /// Read-only view of a suggestion shown while typing a watch expression.
    /// </summary>
    public interface IVariableCompletionItem
    {
        /// <summary>
        /// Gets the name of the variable as it will appear in a watch window.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Gets the name of the module where the variable is located as it will appear in its group.
        /// </summary>
        string ModuleName { get; }

        /// <summary>
        /// Gets the module where the variable is located.
        /// </summary>
        IKrlModule Module { get; }

        /// <summary>
        /// Gets the icon that represents the completion variable.
        /// </summary>
        string Icon { get; }

        /// <summary>
        /// Gets the relevance priority of a variable candidate.
        /// </summary>
        int Priority { get; }
    }
}
