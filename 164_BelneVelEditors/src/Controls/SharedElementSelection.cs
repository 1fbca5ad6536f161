/*
 * Links two merge editors so that they share one selected merge element. The constructor registers
 * this object as the ISharedSelection service on each editor's text view. Setting a different
 * element redraws the Selection layer of every registered editor.
 */
using System.Collections.Generic;
using ICSharpCode.AvalonEdit.Rendering;
using BelneVel.Editors.Merge;

namespace BelneVel.Editors.Controls
{
    public class SharedElementSelection : ISharedSelection
    {
        private readonly IList<MergeEditor> editors = new List<MergeEditor>();

        private IMergeElement selectedElement;

        public SharedElementSelection(MergeEditor leftEditor, MergeEditor rightEditor)
        {
            this.AddEditor(leftEditor);
            this.AddEditor(rightEditor);
        }

        public IMergeElement SelectedElement
        {
            get { return selectedElement; }
            set
            {
                // The reference comparison skips the repaint when the same element is set again.
                if (selectedElement == value)
                {
                    return;
                }
                selectedElement = value;
                foreach (var editor in this.editors)
                {
                    editor.TextArea.TextView.InvalidateLayer(KnownLayer.Selection);
                }
            }
        }

        private void AddEditor(MergeEditor mergeEditor)
        {
            mergeEditor.TextArea.TextView.Services.AddService(typeof (ISharedSelection), this);
            this.editors.Add(mergeEditor);
        }
    }
}
