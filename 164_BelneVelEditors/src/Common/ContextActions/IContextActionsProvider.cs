using System.Collections.Generic;

namespace BelneVel.Editors.Common.ContextActions
{
    /// <summary>
    /// A class must implement this interface to provide <see cref="IContextAction"/>.
    /// </summary>
    public interface IContextActionsProvider
    {
        /// <summary>
        /// Gets the context actions.
        /// </summary>
        /// <param name="context">The current context.</param>
        IEnumerable<IContextAction> GetAvailableActions(EditorContext context);
    }
}
