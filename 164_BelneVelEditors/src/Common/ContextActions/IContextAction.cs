using System.Collections.Generic;

namespace BelneVel.Editors.Common.ContextActions
{
    /// <summary>
    /// Context action.
    /// </summary>
    public interface IContextAction
    {
        /// <summary>
        /// Gets id.
        /// </summary>
        string Id { get; }

        /// <summary>
        /// Gets the priority of this context action. Context actions with a higher priority are sorted to the top of the context 
        /// action list.
        /// </summary>
        int Priority { get; }

        /// <summary>
        /// Gets the title of this context action.
        /// </summary>
		string Title { get; }

        /// <summary>
        /// Gets or sets the image of this context action.
        /// </summary>
        object Image { get; }

        /// <summary>
        /// Gets if this action is currently able to execute in the given context.
        /// </summary>
        bool IsExecutable { get; }

        /// <summary>
        /// Executes the context action.
        /// </summary>
        /// <param name="context">The current context.</param>
        void Execute(EditorContext context);

        /// <summary>
        /// If the current action has a persistent state, this method resets it.
        /// </summary>
        void Reset();

        /// <summary>
        /// Gets or sets the child actions of this context action.
        /// </summary>
        IEnumerable<IContextAction> GetChildActions(EditorContext context);
    }
}
