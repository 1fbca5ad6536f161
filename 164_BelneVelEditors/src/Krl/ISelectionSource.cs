/*
 * Supplies information about the current selection on request.
 */
namespace BelneVel.Editors.Krl
{
    public interface ISelectionSource
    {
        SelectionInfo GetSelectionInfo();
    }
}
