/*
 * Edits the variables of one routine in a property grid. Load wraps the routine in a view model
 * and binds it as DataContext, and Close disposes that model and unbinds the control.
 */
using System.Windows.Controls;
using LanviTix.Programming.PropertyEditor.ViewModels;
using LanviTix.Properties;
using TelveVo.Create3D;

namespace LanviTix.Programming.PropertyEditor.Editors
{
    public partial class FunctionVariablesItemEditor: UserControl, IPropertyItemEditor
    {
        private FunctionVariablesViewModel model;

        public FunctionVariablesItemEditor()
        {
            InitializeComponent();
        }

        public bool MultiSelectionSupport
        {
            get { return false; }
        }

        public void Load(IPropertyItem propertyItem)
        {
            // Only the first selection is read, which matches MultiSelectionSupport being false. A
            // value that is not a routine makes the cast throw.
            var routine = (IRoutine)propertyItem.SelectedObjects[0].Value;

            model = new FunctionVariablesViewModel(routine, this.Dispatcher);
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
