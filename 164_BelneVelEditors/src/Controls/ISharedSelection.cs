/*
 * Shared holder of the selected merge element, readable and settable.
 */
using BelneVel.Editors.Merge;

namespace BelneVel.Editors.Controls
{
    public interface ISharedSelection
    {
        IMergeElement SelectedElement { get; set; }
    }
}
