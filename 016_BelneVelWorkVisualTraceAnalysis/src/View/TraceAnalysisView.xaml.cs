using System.Windows.Controls;
using BelneVel.Common.ViewModel;
using BelneVel.WorkVisual.Trace.Analysis.ViewModel;

namespace BelneVel.WorkVisual.Trace.Analysis.View
{
    /// <summary>
    /// trace analysis view class
    /// </summary>
    public partial class TraceAnalysisView : WPFViewBase
    {

        public TraceAnalysisView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// changes the selection state of the sub views. The sub view which is currently active and visible gets informed
        /// that it belongs to the selected, active tab item
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TabCtrl_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The first selection of the tab control has nothing removed; only a real switch
            // between two tabs updates the sub views.
            if (e.RemovedItems.Count == 0 || e.AddedItems.Count == 0)
            {
                return;
            }

            var removedTabItem = e.RemovedItems[0] as TabItem;
            var addedTabItem = e.AddedItems[0] as TabItem;

            if (removedTabItem == null || addedTabItem == null)
            {
                return;
            }

            // The files and oscilloscope view models are found on whichever of the two tabs
            // carries them, so the switch works in both directions.
            var filesTabViewModel = removedTabItem.Tag as FilesTabViewModel ?? addedTabItem.Tag as FilesTabViewModel;
            var osziTabViewModel = removedTabItem.Tag as OsziTabViewModel ?? addedTabItem.Tag as OsziTabViewModel;

            // A switch between two tabs that are not the files and oscilloscope pair leaves both
            // states untouched.
            if (filesTabViewModel == null || osziTabViewModel == null)
            {
                return;
            }

            // Exactly one of the two view models ends up active, the one on the newly selected
            // tab.
            filesTabViewModel.IsActive = addedTabItem.Tag is FilesTabViewModel;
            osziTabViewModel.IsActive = addedTabItem.Tag is OsziTabViewModel;
        }
    }
}
