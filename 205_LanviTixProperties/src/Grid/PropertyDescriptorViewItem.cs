/*
 * Binds one property item to an editor control borrowed from a shared ItemEditorPool, creating the
 * editor lazily and returning it to the pool when cleared. Load fetches an editor for the item's
 * editor type, sets the view mode on stylable editors, makes the item the control's data context
 * and loads it, and repeat calls return the same control. Clear closes the editor and resets its
 * data context and view mode before releasing it, so the next borrower gets it in grid mode, then
 * disposes and drops the item.
 */
using System;
using System.Windows.Controls;

namespace LanviTix.Properties.Grid
{
    internal class PropertyDescriptorViewItem
    {
        private IPropertyItemEditor editor;
        private Control editorAsControl;
        private IStylablePropertyItemEditor editorAsStylable;

        public PropertyDescriptorViewItem(PropertyItem propertyItem, PropertyViewMode propertyViewMode, ItemEditorPool editorsPool)
        {
            PropertyItem = propertyItem;
            PropertyViewMode = propertyViewMode;
            EditorsPool = editorsPool;
        }

        public PropertyItem PropertyItem { get; private set; }

        public PropertyViewMode PropertyViewMode { get; }

        public ItemEditorPool EditorsPool { get; }

        public Control Load()
        {
            if (editorAsControl != null)
            {
                return editorAsControl;
            }

            editor = EditorsPool.GetEditorInstance(PropertyItem.EditorType);
            // The pooled editor must derive from Control, or this cast throws.
            editorAsControl = (Control)editor;
            editorAsStylable = editor as IStylablePropertyItemEditor;
            if (editorAsStylable != null)
            {
                editorAsStylable.ViewMode = PropertyViewMode;
            }
            editorAsControl.DataContext = PropertyItem;
            editor.Load(PropertyItem);

            return editorAsControl;
        }

        public void Clear()
        {
            ClearEditor();
            ((IDisposable)PropertyItem)?.Dispose();
            PropertyItem = null;
        }

        private void ClearEditor()
        {
            if (editor == null)
            {
                return;
            }

            editor.Close();
            editorAsControl.DataContext = null;
            if (editorAsStylable != null)
            {
                editorAsStylable.ViewMode = PropertyViewMode.PropertyGrid;
            }
            EditorsPool.ReleaseEditorInstance(editor);
            editor = null;
            editorAsControl = null;
            editorAsStylable = null;
        }
    }
}
