/*
 * A context menu action that imports a fieldbus configuration from a partial project (.wvps) file
 * into the fieldbus root node it was created for. Execute asks the user to confirm, lets them pick
 * a file, marks the UI busy, runs the import and reports the outcome through the message service
 * or a message box. The node provider is unsubscribed from its Fdt container while the import
 * runs, resubscribed afterwards, and then the root node's callback runs.
 */
using System;
using System.IO;
using System.Windows;
using Syritia.Components;
using Caliburn.Micro;
using LanviTix.CellDiagram.Interfaces;
using LanviTix.CellDiagram.Interfaces.Nodes;
using LanviTix.FieldBus.CellDiagramIntegration.Interfaces;
using LanviTix.FieldBus.UI.IoMapping.ViewModel.Command;
using BelneVel.Atoms.Device;
using BelneVel.PartialProjectHandler.ImportWizard.Sim;
using TelveVo.Create3D;
using TelveVo.UX.Shared;

namespace LanviTix.FieldBus.CellDiagramIntegration.PartialProject
{
    public class ImportFieldbusConfigFromPartialProjectCommand : ActionItem, IContextMenuCommand
    {
        private readonly IDeviceController deviceController;
        private readonly IFieldbusNodeProvider fieldbusNodeProvider;

        private readonly Action nodeChangedAction;
        private ISyritiaComponentFramework componentFramework;

        /// <summary>
        /// Only an IFieldbusRootNode supplies the provider, device controller and callback; for any
        /// other node these fields stay null and an import throws. The provider is cast with as, so
        /// it is also null when it does not implement IFieldbusNodeProvider.
        /// </summary>
        public ImportFieldbusConfigFromPartialProjectCommand(string id, string translatedTextId, string iconName, bool isDefault,
            INode node) : base(id, translatedTextId, iconName, null, "Button", true, true)
        {
            IsDefault = isDefault;
            Order = 5000;
            if (node is IFieldbusRootNode fieldbusRootNode)
            {
                fieldbusNodeProvider = fieldbusRootNode.FieldbusNodeProvider as IFieldbusNodeProvider;
                deviceController = fieldbusRootNode.DeviceController;
                nodeChangedAction = fieldbusRootNode.CallBackAction;
            }
        }

        public bool IsDefault { get; }
        public uint Order { get; }

        public override void Execute()
        {
            base.Execute();

            // Invoke on the current thread's dispatcher runs the body synchronously; an early
            // return skips the busy state and the import.
            System.Windows.Threading.Dispatcher.CurrentDispatcher.Invoke(() =>
            {
                var messageBoxService = IoC.Get<IMessageBoxService>();

                if (!SelectProjectDialog(messageBoxService, out var fileDialogFile))
                {
                    return;
                }

                UiServices.SetBusyState();

                var result = ImportFieldbusConfigFromPartialProject(fileDialogFile);

                AnalyseResult(result, fileDialogFile, messageBoxService);
            });
        }

        /// <summary>
        /// Resolved from the IoC container on first use and cached for later imports.
        /// </summary>
        private ISyritiaComponentFramework ComponentFramework => 
            componentFramework ?? (componentFramework = IoC.Get<ISyritiaComponentFramework>());

        /// <summary>
        /// Callable without the dialogs. The provider is unsubscribed while Import runs and
        /// resubscribed afterwards, before the root node's callback runs; the import result is
        /// returned unchanged.
        /// </summary>
        public PartialProjectResult ImportFieldbusConfigFromPartialProject(string fileDialogFile)
        {
            fieldbusNodeProvider.UnSubscribeFdtContainer();
            var result = new ImportFieldbusConfigFromPartialProject(ComponentFramework, deviceController).Import(fileDialogFile);
            fieldbusNodeProvider.SubscribeAndCallFdtContainerChanged();
            nodeChangedAction();
            return result;
        }

        /// <summary>
        /// OK and Error append info or error entries containing the file path, Unsupported shows a
        /// message box over the main window, and any value outside the four known results throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        private static void AnalyseResult(PartialProjectResult result, string fileDialogFile, IMessageBoxService messageBoxService)
        {
            var messageService = IoC.Get<IMessageService>();
            
            switch (result)
            {
                case PartialProjectResult.OK:
                    messageService.AppendMessage(
                        string.Format(Properties.Resource.ImportFieldbusConfigFromPartialProjectSuccessMessage, fileDialogFile),
                        MessageLevel.Info, true);
                    break;
                case PartialProjectResult.Unsupported:
                    messageBoxService.Show(System.Windows.Application.Current.MainWindow,
                        Properties.Resource.ImportFieldbusConfigNotSupportedProjectMessage,
                        Properties.Resource.ImportFieldbusConfigFromPartialProjectContextMenuEntry, MessageBoxButton.OK,
                        MessageBoxImage.Asterisk);
                    break;
                case PartialProjectResult.Error:
                    messageService.AppendMessage(
                        string.Format(Properties.Resource.ImportFieldbusConfigFromPartialProjectErrorMessage, fileDialogFile),
                        MessageLevel.Error, true);
                    break;
                case PartialProjectResult.Cancel:
                    // Don't need to do anything
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Returns false when the confirmation is cancelled, leaving fileDialogFile null. Otherwise
        /// the file dialog starts in the UserProjects path, or with none when the path service is
        /// unavailable, and true is returned only for a non-blank path to an existing file;
        /// fileDialogFile keeps the dialog's result even when false is returned.
        /// </summary>
        private bool SelectProjectDialog(IMessageBoxService messageBoxService, out string fileDialogFile)
        {
            const string fileExtension = ".wvps";
            // File dialog filter in the form description|pattern.
            const string filter = "WorkVisual partial projects (*.wvps)|*.wvps";
            fileDialogFile = null;

            // Cancel is passed as the default result; any outcome other than Cancel continues to
            // the file dialog.
            if (messageBoxService.Show(System.Windows.Application.Current?.MainWindow, 
                    Properties.Resource.ImportFieldbusConfigFromPartialProjectMessage,
                    Properties.Resource.ImportFieldbusConfigFromPartialProjectContextMenuEntry, MessageBoxButton.OKCancel,
                    MessageBoxImage.Asterisk, MessageBoxResult.Cancel) == MessageBoxResult.Cancel)
            {
                return false;
            }

            var dialog = IoC.Get<IFileDialogService>();
            var pathService = Utils.GetAfService<ISyritiaApplicationPathService>();
            fileDialogFile = dialog.OpenFileDialog(pathService?.GetPath("UserProjects"), string.Empty, 
                filter, fileExtension);

            return !string.IsNullOrWhiteSpace(fileDialogFile) && File.Exists(fileDialogFile);
        }
    }
}
