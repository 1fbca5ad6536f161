/*
 * Modal options dialog for an import: three flags start true, and each checkbox handler copies its
 * box's state into the matching property. OK sets DialogResult to true so the caller can read the
 * flags afterwards.
 */
namespace BelneVel.RuntimeTools.AdvancedImport
{
    using System.Windows.Controls;
    using Controls.DialogBase;

    public partial class AdvancedImportDialog : DialogBase
    {
        public AdvancedImportDialog()
        {
            // The defaults are set before InitializeComponent loads the markup.
            this.IsRemoveParentFolderActive = true;
            this.IsRestoreIconsActive = true;
            this.IsSetCouplingGroupToGenerateActive = true;

            this.InitializeComponent();
        }

        public bool IsRemoveParentFolderActive
        {
            get;
            set;
        }

        public bool IsRestoreIconsActive
        {
            get;
            set;
        }

        public bool IsSetCouplingGroupToGenerateActive
        {
            get;
            set;
        }

        private void HandleIsRemoveParentFolderActive(object sender, System.Windows.RoutedEventArgs e)
        {
            var checkbox = sender as CheckBox;
            // This expects sender to be a two-state CheckBox; IsChecked.Value throws if the box is
            // indeterminate.
            this.IsRemoveParentFolderActive = checkbox.IsChecked.Value;
        }

        private void HandleIsRestoreIconsActive(object sender, System.Windows.RoutedEventArgs e)
        {
            var checkbox = sender as CheckBox;
            this.IsRestoreIconsActive = checkbox.IsChecked.Value;
        }

        private void HandleIsSetCouplingGroupToGenerateActive(object sender, System.Windows.RoutedEventArgs e)
        {
            var checkbox = sender as CheckBox;
            this.IsSetCouplingGroupToGenerateActive = checkbox.IsChecked.Value;
        }

        private void OnOkClick(object sender, System.Windows.RoutedEventArgs e)
        {
            // This is the only place this class sets DialogResult.
            this.DialogResult = true;
        }
    }
}
