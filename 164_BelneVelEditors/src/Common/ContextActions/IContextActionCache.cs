/*
 * Contract for a cache of context actions that is initialized from an editor context.
 */
namespace BelneVel.Editors.Common.ContextActions
{
    public interface IContextActionCache
    {
        void Initialize(EditorContext context);
    }
}
