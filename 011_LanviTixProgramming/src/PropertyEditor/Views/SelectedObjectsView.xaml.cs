namespace LanviTix.Programming.PropertyEditor.Views
{
    using System.Windows;
    using System.Windows.Controls;
    using LanviTix.Programming.PropertyEditor.ViewModels;

    /// <summary>
    /// SelectedObjects is the view for the selected objects view model, which provides with
    /// a property grid, this replaces the default functionality provided by telvevo
    /// in which, when multiple objects are selected, when one is deleted, instead of just
    /// sending a OnDeleted event, re-assigns all the components to the property grid.
    /// This can cause a crash in certain cases.
    /// <see cref="LandaliaPropertyEditorViewModel"/>
    /// </summary>
    public partial class SelectedObjectsView : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SelectedObjectsView" /> class.
        /// </summary>
        public SelectedObjectsView()
        {
            // The property grid is named in markup so it can be bound to the selected objects view
            // model.
            this.InitializeComponent();
        }
    }
}
