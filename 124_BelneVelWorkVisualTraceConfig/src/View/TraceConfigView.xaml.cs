/*
 * Code-behind of the main trace configuration view; its view model type is given by the attribute.
 * When the user changes tabs, the handler runs the view model's page selection command, but only
 * once a configuration is loaded.
 */
namespace BelneVel.WorkVisual.Trace.Config.View
{
    using System.Windows.Controls;

    using BelneVel.WorkVisual.Trace.Config.ViewModel;
    using BelneVel.Common.ViewModel;
    using BelneVel.Common.Attributes;

    /// <summary>
    /// Interaction logic for TraceConfigView.xaml
    /// </summary>
    [ViewModelTypeAttribute(typeof(TraceConfigurationViewModel))]
    public partial class TraceConfigView : WPFViewBase
    {
        #region Constructors and Destructors

        /// <summary>
        /// Public constructor
        /// </summary>
        public TraceConfigView()
        {
            this.InitializeComponent();
        }

        #endregion

        #region (event) OnSelectionChanged
        private void TabCtrl_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // SelectionChanged bubbles up from selectors nested in the tabs, so only events raised
            // by a TabControl itself count as page changes.
            if (e.OriginalSource is TabControl)
            {
                TraceConfigurationViewModel tracedataViewModel = this.DataContext as TraceConfigurationViewModel;
                // Each link of the chain is checked, because the container or its trace
                // configuration may still be null before a configuration is loaded; in that case
                // the command is not run.
                if ((tracedataViewModel != null) && (tracedataViewModel.LoadedConfigurationContainer != null)
                    && (tracedataViewModel.LoadedConfigurationContainer.TraceConfiguration != null))
                {
                    tracedataViewModel.PageSelectionChangedCommand.Execute(null);
                }
            }
        }
        #endregion
    }
}
