/*
 * Code-behind for the property grid control, which normalizes edited key-value rows.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;
using BelneVel.UpdateManager.BundleManagement.ViewModel;

namespace BelneVel.UpdateManager.BundleManagement.View
{
    /// <summary>
    ///     Interaction logic for PropertyGridView.xaml
    /// </summary>
    [ExcludeFromCodeCoverage]
    public partial class PropertyGridView : UserControl
    {
        public PropertyGridView()
        {
            InitializeComponent();
        }

        private void dataGrid_RowEditEnding(object sender, DataGridRowEditEndingEventArgs e)
        {
            // Before a row edit ends, a null key or value is replaced by an empty string, so the
            // edited pair holds neither null.
            var pair = e.Row.Item as ObservableKeyValuePair<string, string>;
            if (pair.Value == null) pair.Value = string.Empty;
            if (pair.Key == null) pair.Key = string.Empty;
        }
    }
}
