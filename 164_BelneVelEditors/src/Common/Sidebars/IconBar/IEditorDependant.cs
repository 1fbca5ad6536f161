/*
 * Implemented by objects that need an editor attached to them.
 */
namespace BelneVel.Editors.Common.Sidebars.IconBar
{
    public interface IEditorDependant
    {
        void AttachEditor(LandaliaTextEditor editor);
    }
}
