/*
 * Edits the spline assignments of one statement in a property grid. Load wraps the statement in a
 * view model and binds it as DataContext, and Close disposes that model and unbinds the control.
 */
using System.Windows.Controls;
using LanviTix.Programming.PropertyEditor.ViewModels;
using LanviTix.Properties;
using TelveVo.Create3D;

namespace LanviTix.Programming.PropertyEditor.Editors
{
    public partial class SplineAssignmentsItemEditor : UserControl, IPropertyItemEditor
    {
        private SplineAssignmentsViewModel model;

        public SplineAssignmentsItemEditor()
        {
            InitializeComponent();
        }

        public bool MultiSelectionSupport
        {
            get { return false; }
        }

        public void Load(IPropertyItem propertyItem)
        {
            // Only the first selection is read. A value that is not a statement makes the cast
            // throw.
            var statement = (IStatement)propertyItem.SelectedObjects[0].Value;

            model = new SplineAssignmentsViewModel(statement);
            DataContext = model;
        }

        public void Close()
        {
            model?.Dispose();
            model = null;
            DataContext = null;
        }
    }
}
