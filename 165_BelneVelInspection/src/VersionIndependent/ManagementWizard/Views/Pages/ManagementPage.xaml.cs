/*
 * Code-behind for the management page. A double-click handler runs the view model's
 * configure-inspection-plan command, but only when that command reports it can execute. If the
 * data context is missing or is not an IManagementViewModel, an error is logged and the click is
 * ignored.
 */
namespace BelneVel.Inspection.VersionIndependent.ManagementWizard.Views.Pages
{
    using System.Diagnostics.CodeAnalysis;
    using System.Windows.Input;
    using BelneVel.CoreUtil.ExtensionMethods;
    using BelneVel.CoreUtil.Logging;
    using BelneVel.Inspection.VersionIndependent.Contracts.Data.ViewModels;
    using BelneVel.Inspection.VersionIndependent.WizardCommon.Views.Pages;

    /// <summary>
    /// Interaction logic for ManagementPage.xaml
    /// </summary>
    public partial class ManagementPage : ViewPageBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ManagementPage"/> class.
        /// </summary>
        public ManagementPage()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Returns true after logging an error when the context is null, and false otherwise;
        /// callers treat true as a signal to stop.
        /// </summary>
        private static bool CheckDataContextForNull(IManagementViewModel dataContext)
        {
            if (dataContext == null)
            {
                DebugLogger.WriteError(
                    "General",
                    "The data context of '{0}' was not of expected type ({1}).".FormatInvariant(
                        typeof(ManagementPage).Name,
                        typeof(IManagementViewModel).Name));
                return true;
            }

            return false;
        }

        [SuppressMessage(
            "Microsoft.Usage",
            "CA1801:ReviewUnusedParameters",
            MessageId = "e",
            Justification = "Needed for event handler.")]
        private void EditPlanOnDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // The mouse event arguments are ignored, so any double-click that reaches this handler
            // triggers the same command.
            this.ExecuteConfigureInspectionPlanCommand();
        }

        private void ExecuteConfigureInspectionPlanCommand()
        {
            // The as cast yields null for a context of the wrong type as well as for a missing
            // one, so both cases reach the logged error.
            var viewModel = this.DataContext as IManagementViewModel;
            if (CheckDataContextForNull(viewModel))
            {
                return;
            }

            var command = viewModel.ConfigureInspectionPlanCommand;
            // The command is queried with a null parameter before running, so a double-click does
            // nothing while the command is disabled.
            if (command.CanExecute(null))
            {
                command.Execute(null);
            }
        }
    }
}
