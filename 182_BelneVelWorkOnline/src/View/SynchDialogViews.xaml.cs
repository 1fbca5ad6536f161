/*
 * Code-behind for the sync dialog error view. After loading its XAML, it clears its own background
 * when the application resources contain VcWindowStyle.
 */
using System.Windows;
using System.Windows.Controls;

namespace BelneVel.WorkOnline.View
{
    public partial class SyncDialogErrorView : UserControl
    {
        public SyncDialogErrorView()
        {
            InitializeComponent();

            AdjustColorsForLanviTix();
        }

        void AdjustColorsForLanviTix()
        {
            // With no Application.Current, the null-conditional gives null and the background is
            // kept.
            if (Application.Current?.TryFindResource("VcWindowStyle") == null)
            {
                return;
            }

            // LanviTix
            this.Background = null;
        }
    }
}
