namespace BelneVel.Editors.Common.ContextActions
{
    /// <summary>
    /// A context action that checks itself whether it is available for the editor state of a request;
    /// providers offer it only then.
    /// </summary>
    public abstract class ContextAction : ContextActionBase
    {
        /// <summary>
        /// Image of refactoring actions.
        /// </summary>
        public override object Image => ContextActionImages.Refactoring;

        /// <summary>
        /// Gets if the action applies to the given context.
        /// </summary>
        public abstract bool IsAvailable(EditorContext context);
    }
}
