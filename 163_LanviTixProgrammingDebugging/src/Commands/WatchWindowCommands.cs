/*
 * Exports and imports the active robot's variable-monitoring setup as INI files through two
 * toolbar actions, both registered with MEF as IActionItem. Each action takes the shared
 * WatchWindowViewModel and a file dialog service. Each hands its CanExecuteCommand and
 * ExecuteCommand to the ActionItem base and listens for ActiveRobot changes, so it is enabled or
 * disabled when the robot switches. When run, each opens a dialog in the product's documents
 * folder with a ConfigMon default name and an .ini filter. It then passes a stream factory for the
 * chosen path to ExportIni or ImportIni.
 */
using System.ComponentModel.Composition;
using System.IO;
using LanviTix.Programming.Debugging.Properties;
using LanviTix.Programming.Debugging.WatchWindow;
using LanviTix.ProgrammingCore.Debugging.VariableMonitoring;
using TelveVo.Create3D;
using TelveVo.UX.Shared;

namespace LanviTix.Programming.Debugging.Commands
{
    /// <summary>
    /// Export action, enabled only while the active robot exposes variable monitoring; it writes
    /// the monitor setup to a new or overwritten .ini file.
    /// </summary>
    [Export(typeof(IActionItem))]
    public class WatchWindowExportCommand : ActionItem
    {
        private readonly WatchWindowViewModel watchWindowViewModel;
        private readonly IFileDialogService dialogService;

        [ImportingConstructor]
        public WatchWindowExportCommand(        
            [Import] WatchWindowViewModel watchWindowViewModel,
            [Import] IFileDialogService dialogService)
            : base("WatchWindowExportCommand", Resources.WatchWindowExportCommand, "Program/VariableExport", null, "ButtonTool", true, true)
        {
            this.watchWindowViewModel = watchWindowViewModel;
            this.dialogService = dialogService;

            // Passes availability and behaviour to the ActionItem base through its delegates.
            canExecute = CanExecuteCommand;
            executeAction = ExecuteCommand;

            ToolTipVisibility = System.Windows.Visibility.Visible;
            ToolTipHeader = Resources.WatchWindowExportCommand;
            ToolTipContent = Resources.WatchWindowExportCommandToolTip;
            ToolTipHeaderSeparatorVisibility = System.Windows.Visibility.Collapsed;
            ToolTipFooterSeparatorVisibility = System.Windows.Visibility.Collapsed;
            this.ContextFilter = "Teach";

            // Without this subscription the enabled state would stay as it was when the action was
            // built, even after ActiveRobot changes.
            watchWindowViewModel.PropertyChanged += OnWatchWindowViewModelPropertyChanged;
        }

        private void OnWatchWindowViewModelPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Other property changes are ignored, because only a new ActiveRobot can change the
            // result of CanExecuteCommand.
            if (e.PropertyName == nameof(WatchWindowViewModel.ActiveRobot))
            {
                EvaluateCanExecute();
            }
        }

        private bool CanExecuteCommand()
        {
            // Returns false when there is no active robot or the robot has no variable monitoring;
            // the null-conditional covers both cases.
            return watchWindowViewModel.ActiveRobot?.VariableMonitoring != null;
        }

        private void ExecuteCommand()
        {
            // Read again here instead of relying on the earlier availability check, since the
            // active robot may have changed or lost its monitoring by now; null ends the command
            // silently.
            var variableMonitoring = watchWindowViewModel.ActiveRobot?.VariableMonitoring;
            if (variableMonitoring == null)
            {
                return;
            }

            var myDocuments = PathUtility.GetAppSettingPath("MyDocumentsProductFolder");
            var filter = Resources.IniFiles + " (*.ini)|*.ini";
            var filePath = dialogService.SaveFileDialog(myDocuments, "ConfigMon", filter, "ini");
            // A null or empty path from the dialog ends the command without creating or
            // overwriting any file.
            if (string.IsNullOrEmpty(filePath))
            {
                return;
            }

            // File.Create creates or truncates the file, but only when the monitoring code invokes
            // the factory, not at this line.
            variableMonitoring.ExportIni(() => File.Create(filePath));
        }
    }

    /// <summary>
    /// Import counterpart with the same availability rule; it opens an existing .ini file and loads
    /// its monitor setup into the active robot's variable monitoring.
    /// </summary>
    [Export(typeof(IActionItem))]
    public class WatchWindowImportCommand : ActionItem
    {
        private readonly WatchWindowViewModel watchWindowViewModel;
        private readonly IFileDialogService dialogService;

        [ImportingConstructor]
        public WatchWindowImportCommand(
            [Import] WatchWindowViewModel watchWindowViewModel,
            [Import] IFileDialogService dialogService)
            : base("WatchWindowImportCommand", Resources.WatchWindowImportCommand, "Program/VariableImport", null, "ButtonTool", true, true)
        {
            this.watchWindowViewModel = watchWindowViewModel;
            this.dialogService = dialogService;

            canExecute = CanExecuteCommand;
            executeAction = ExecuteCommand;

            ToolTipVisibility = System.Windows.Visibility.Visible;
            ToolTipHeader = Resources.WatchWindowImportCommand;
            ToolTipContent = Resources.WatchWindowImportCommandToolTip;
            ToolTipHeaderSeparatorVisibility = System.Windows.Visibility.Collapsed;
            ToolTipFooterSeparatorVisibility = System.Windows.Visibility.Collapsed;
            this.ContextFilter = "Teach";

            watchWindowViewModel.PropertyChanged += OnWatchWindowViewModelPropertyChanged;
        }

        private void OnWatchWindowViewModelPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(WatchWindowViewModel.ActiveRobot))
            {
                EvaluateCanExecute();
            }
        }

        private bool CanExecuteCommand()
        {
            return watchWindowViewModel.ActiveRobot?.VariableMonitoring != null;
        }

        private void ExecuteCommand()
        {
            var variableMonitoring = watchWindowViewModel.ActiveRobot?.VariableMonitoring;
            if (variableMonitoring == null)
            {
                return;
            }

            var myDocuments = PathUtility.GetAppSettingPath("MyDocumentsProductFolder");
            var filter = Resources.IniFiles + " (*.ini)|*.ini";
            var filePath = dialogService.OpenFileDialog(myDocuments, "ConfigMon", filter, "ini");
            if (string.IsNullOrEmpty(filePath))
            {
                return;
            }

            // File.OpenRead is deferred in the same way and throws if the file is gone by the time
            // the factory is invoked.
            variableMonitoring.ImportIni(() => File.OpenRead(filePath));
        }
    }
}
