using System.Collections.Generic;
using System.Linq;

namespace BelneVel.Editors.Common.ContextActions
{
    /// <summary>
    /// Base of context actions: id, title and image given to the constructor or overridden, default
    /// priority, executable, no children and no state to reset.
    /// </summary>
    public abstract class ContextActionBase : IContextAction
    {
        /// <summary>
        /// Priority of actions that do not set their own.
        /// </summary>
        public const int DefaultPriority = 100;

        private readonly string id;

        private readonly string title;

        private readonly object image;

        protected ContextActionBase()
        {
        }

        protected ContextActionBase(string id, string title, object image)
        {
            this.id = id;
            this.title = title;
            this.image = image;
        }

        /// <summary>
        /// Gets id.
        /// </summary>
        public virtual string Id => this.id;

        /// <summary>
        /// Gets the priority; higher priorities are listed first.
        /// </summary>
        public virtual int Priority => DefaultPriority;

        /// <summary>
        /// Gets the title shown in the list of actions.
        /// </summary>
        public virtual string Title => this.title;

        /// <summary>
        /// Gets the image shown beside the title.
        /// </summary>
        public virtual object Image => this.image;

        /// <summary>
        /// Gets if this action can be executed itself (and not only opens its children).
        /// </summary>
        public virtual bool IsExecutable => true;

        /// <summary>
        /// Executes the action.
        /// </summary>
        public abstract void Execute(EditorContext context);

        /// <summary>
        /// Resets a persistent state; the base has none.
        /// </summary>
        public virtual void Reset()
        {
        }

        /// <summary>
        /// Gets the child actions; the base has none.
        /// </summary>
        public virtual IEnumerable<IContextAction> GetChildActions(EditorContext context)
        {
            return Enumerable.Empty<IContextAction>();
        }
    }
}
