/*
 * Hosts a nested PropertyGrid that edits the values of the current item's selected objects as
 * objects in their own right. The nested grid borrows resolvers, extenders, environment and
 * read-only state from the nearest PropertyGrid above this control in the visual tree, so Update
 * runs on Load, on each value change and whenever the visual parent changes, and clears the nested
 * grid while there is no item or no ancestor grid. CurrentItemLoadedInPropertyGrid records whether
 * the values reached the nested grid, which decides who disposes them on Close.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace LanviTix.Properties.Editors
{
    public partial class InnerGridItemEditor : UserControl, IPropertyItemEditor
    {
        public InnerGridItemEditor()
        {
            this.InitializeComponent();
        }

        public bool MultiSelectionSupport => true;

        public void Load(IPropertyItem propertyItem)
        {
            CurrentItem = propertyItem;
            CurrentItem.ObjectValueChanged += OnObjectValueChanged;
            // Reset before Update so the flag only turns true once the values have actually been
            // handed to the nested grid.
            CurrentItemLoadedInPropertyGrid = false;
            Update();
        }

        public void Close()
        {
            // Kept in a local because CurrentItem is cleared before the property boxes are
            // disposed.
            IPropertyItem propertyItem = CurrentItem;
            CurrentItem.ObjectValueChanged -= OnObjectValueChanged;
            CurrentItem = null;
            if (!CurrentItemLoadedInPropertyGrid)
            {
                // Otherwise property grid of the currentitem will clean up the property boxes.
                CleanupPropertyBoxes(propertyItem);
            }

            CurrentItemLoadedInPropertyGrid = false;
            Update();
        }

        public IPropertyItem CurrentItem { get; private set; }

        public bool CurrentItemLoadedInPropertyGrid { get; private set; }

        protected override void OnVisualParentChanged(DependencyObject oldParent)
        {
            base.OnVisualParentChanged(oldParent);
            // Load can run before the control is in the tree, when no ancestor grid is found;
            // rerunning Update here fills the nested grid once it is attached.
            Update();
        }

        private void CleanupPropertyBoxes(IPropertyItem propertyItem)
        {
            if (propertyItem == null)
            {
                return;
            }

            foreach (IPropertyItemObject propertyItemObject in propertyItem.SelectedObjects)
            {
                // Only values that are IPropertyBox are disposed; other values are skipped.
                IPropertyBox propertyBox = propertyItemObject.Value as IPropertyBox;                
                propertyBox?.Dispose();
            }
        }

        private void Update()
        {
            if (CurrentItem == null)
            {
                propertyGrid.Clear();
                return;
            }

            var parentGrid = GetParentGrid();
            if (parentGrid == null)
            {
                propertyGrid.Clear();
                return;
            }            

            propertyGrid.Update(
                CurrentItem.SelectedObjects.Select(o => o.Value).ToArray(), 
                parentGrid.PropertyResolvers, 
                parentGrid.PropertyExtenders, 
                parentGrid.Environment,
                parentGrid.IsReadOnly);
            CurrentItemLoadedInPropertyGrid = true;
        }

        private PropertyGrid GetParentGrid()
        {
            // Starts from this control's parent, so the nested grid inside the control is never
            // found; the result is the closest enclosing PropertyGrid, or null when detached.
            DependencyObject parent = VisualTreeHelper.GetParent(this);

            while (parent != null)
            {
                if (parent is PropertyGrid grid)
                {
                    return grid;
                }

                parent = VisualTreeHelper.GetParent(parent);
            }

            return null;
        }

        private void OnObjectValueChanged(object sender, PropertyItemObjectValueChangedEventArgs e)
        {
            Update();
        }
    }
}
