/*
 * Represents one controller's safety configuration as a tree node in the cell diagram. It builds a
 * fixed set of child nodes and offers print, import and export through context-menu commands. The
 * constructor resolves the print service and the option provider through Caliburn.Micro's IoC
 * container, then LoadNodes creates nine child nodes that all share this controller id.
 * Structure-change events from the tool- and space-monitoring children are passed on through
 * ChildNodesStructureChanged. An import shows a warning, a file dialog and a file check, runs an
 * import command, rebuilds every child node and reports the result; an export asks for a target
 * path, runs an export command and reports the result.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using Caliburn.Micro;
using LanviTix.CellDiagram.Implementation;
using LanviTix.CellDiagram.Interfaces;
using LanviTix.SafetyConfiguration.CellDiagramIntegration.AxisMonitoring;
using LanviTix.SafetyConfiguration.CellDiagramIntegration.BrakingBefore;
using LanviTix.SafetyConfiguration.CellDiagramIntegration.CellSpace;
using LanviTix.SafetyConfiguration.CellDiagramIntegration.CommunicationParameters;
using LanviTix.SafetyConfiguration.CellDiagramIntegration.HardwareOptions;
using LanviTix.SafetyConfiguration.CellDiagramIntegration.ReferencePosition;
using LanviTix.SafetyConfiguration.CellDiagramIntegration.SpaceMonitoring;
using LanviTix.SafetyConfiguration.CellDiagramIntegration.ToolMonitoring;
using LanviTix.SafetyConfiguration.CellDiagramIntegration.VelocityMonitoring;
using LanviTix.SafetyConfiguration.Contracts.Enums;
using LanviTix.SafetyConfiguration.Contracts.Interfaces;
using LanviTix.SafetyConfiguration.Export;
using LanviTix.SafetyConfiguration.Import;
using LanviTix.SafetyConfiguration.InfrastructureServices;
using LanviTix.SafetyConfiguration.Properties;
using TelveVo.Create3D;
using TelveVo.UX.Shared;

namespace LanviTix.SafetyConfiguration.CellDiagramIntegration
{
    /// <summary>
    /// integration of the safety configuration feature into the CellDiagram per controller instance
    /// </summary>
    public class SafetyNode : SafetyNodeBase, ISafetyConfigurationDesignator
    {
        /// <summary>
        /// Joined into SvgIconName to give the path SafetyConfiguration/safety.
        /// </summary>
        private const String IconFileName = "safety";

        /// <summary>
        /// Resolved once in the constructor and reused by every Print command built by
        /// CreateContextMenu.
        /// </summary>
        private readonly ISafetyPrintService printService;
        /// <summary>
        /// Used only by EvaluateOptionForXmlImport to decide whether the XML import entry is
        /// enabled.
        /// </summary>
        private readonly ISafetyOptionProvider safetyOptionProvider;

        /// <summary>
        /// These two children are kept in fields because they are the ones whose
        /// ChildNodesStructureChanged is subscribed. Dispose and CleanupChildNodes must detach the
        /// handler from these exact instances, and LoadNodes replaces both on each rebuild.
        /// </summary>
        private SpaceMonitoringNode spaceMonitoringNode;
        private ToolMonitoringNode toolMonitoring;

        /// <summary>
        /// The services are fetched before LoadNodes runs, so the node is complete when
        /// construction returns. Every child is created with the same controllerId.
        /// </summary>
        public SafetyNode(String controllerId)
        {
            ControllerId = controllerId;

            printService = IoC.Get<ISafetyPrintService>();
            safetyOptionProvider = IoC.Get<ISafetyOptionProvider>();

            LoadNodes();
        }

        /// <summary>
        /// Raised with the child's own sender and arguments when the tool- or space-monitoring
        /// child reports a change. It is also raised once with this node as sender after an import
        /// tears the children down.
        /// </summary>
        public event EventHandler ChildNodesStructureChanged;

        /// <summary>
        /// Drives Equals and GetHashCode and is passed to every child node, service call and
        /// command.
        /// </summary>
        public String ControllerId { get; }

        /// <summary>
        /// Contains all actions that can be triggered for this node via the
        /// context menu in the `Safety Configuration view` of CellDiagram.
        /// </summary>
        public override IEnumerable<IContextMenuCommand> Actions => CreateContextMenu()
            .Concat(base.Actions);

        public override String Name => Resources.SafetyConfiguration;

        /// <summary>
        /// A fixed value for this node, used in place of the SafetyNodeOrder.Default value of 10000
        /// that SafetyNodeBase returns.
        /// </summary>
        public override UInt32 Order => 6000U;

        public override String SvgIconName => $"SafetyConfiguration/{IconFileName}";

        /// <inheritdoc />
        public override Boolean Equals(Object obj)
        {
            // Equality is an ordinal string match on ControllerId that also requires the other
            // node's id to be non-empty. Two nodes for "R1" are equal. A node whose id is null or
            // "" is never equal to another node. Any object that is not a SafetyNode, null
            // included, gives false.
            if (obj is SafetyNode safetyConfigurationDesignator)
            {
                return !String.IsNullOrEmpty(safetyConfigurationDesignator.ControllerId) &&
                       safetyConfigurationDesignator.ControllerId.Equals(ControllerId);
            }

            return false;
        }

        /// <inheritdoc />
        public override Int32 GetHashCode()
        {
            // Matches Equals: equal nodes share a ControllerId and therefore its hash. A null id
            // maps to -1.
            return ControllerId == null ? -1 : ControllerId.GetHashCode();
        }

        /// <inheritdoc />
        protected override void Dispose(Boolean disposing)
        {
            // The forwarding handler is detached from both monitoring children before base
            // disposal, which disposes and clears the child list. While it stays attached, the
            // children's events keep a reference to this node.
            toolMonitoring.ChildNodesStructureChanged -= OnChildNodesStructureChanged;
            spaceMonitoringNode.ChildNodesStructureChanged -= OnChildNodesStructureChanged;
            base.Dispose(disposing);
        }

        /// <summary>
        /// Success is logged as Info. NotSupported opens a modal warning box over the main window.
        /// Failed is logged as Error with reason inserted into the failure text, and a null reason
        /// formats as empty text. Any other enum value throws InvalidEnumArgumentException.
        /// </summary>
        private static void MessageImportResult(ImportExportResult importResult, String reason = null)
        {
            IMessageService messageService = IoC.Get<IMessageService>();

            switch (importResult)
            {
                case ImportExportResult.Success:
                    messageService.AppendMessage(Resources.ImportSafetyConfigSuccessMessage, MessageLevel.Info);
                    break;

                case ImportExportResult.NotSupported:
                    IoC.Get<IMessageBoxService>().Show(Application.Current.MainWindow, Resources.ImportSafetyConfigUnsupportedFormatMessage, Resources.ImportSafetyConfigCaption, MessageBoxButton.OK, MessageBoxImage.Warning);
                    break;

                case ImportExportResult.Failed:
                    messageService.AppendMessage(String.Format(Resources.ImportSafetyConfigFailedMessage, reason), MessageLevel.Error);
                    break;

                default:
                    throw new InvalidEnumArgumentException(nameof(importResult), (Int32)importResult, typeof(ImportExportResult));
            }
        }

        /// <summary>
        /// Reports the same three cases as MessageImportResult, using the export texts and caption.
        /// </summary>
        private static void MessageExportResult(ImportExportResult ecportResult, String reason = null)
        {
            IMessageService messageService = IoC.Get<IMessageService>();

            switch (ecportResult)
            {
                case ImportExportResult.Success:
                    messageService.AppendMessage(Resources.ExportSafetyConfigSuccessMessage, MessageLevel.Info);
                    break;

                case ImportExportResult.NotSupported:
                    IoC.Get<IMessageBoxService>().Show(Application.Current.MainWindow, Resources.ExportSafetyConfigUnsupportedFormatMessage, Resources.ExportSafetyConfigCaption, MessageBoxButton.OK, MessageBoxImage.Warning);
                    break;

                case ImportExportResult.Failed:
                    messageService.AppendMessage(String.Format(Resources.ExportSafetyConfigFailedMessage, reason), MessageLevel.Error);
                    break;

                default:
                    throw new InvalidEnumArgumentException(nameof(ecportResult), (Int32)ecportResult, typeof(ImportExportResult));
            }
        }

        /// <summary>
        /// If the user cancels the warning, this returns false with a null path. Otherwise it opens
        /// a dialog filtered to .scg and returns whether the chosen path is non-blank and names an
        /// existing file.
        /// </summary>
        private static Boolean SelectImportScgFileDialog(out String importFilePath)
        {
            importFilePath = null;

            if (!ShowImportWarningMessage())
            {
                return false;
            }

            importFilePath = IoC.Get<IFileDialogService>().OpenFileDialog(string.Empty, string.Empty, "Safety configuration (*.scg)|*.scg", ".scg");
            return ValidateSelectedFile(importFilePath);
        }

        /// <summary>
        /// Same flow as SelectImportScgFileDialog, but with the .xml filter.
        /// </summary>
        private static Boolean SelectImportXmlFileDialog(out String importFilePath)
        {
            importFilePath = null;

            if (!ShowImportWarningMessage())
            {
                return false;
            }

            importFilePath = IoC.Get<IFileDialogService>().OpenFileDialog(string.Empty, string.Empty, "Safety configuration (*.xml)|*.xml", ".xml");
            return ValidateSelectedFile(importFilePath);
        }

        /// <summary>
        /// Cancel is passed as the default result. Any answer other than Cancel counts as consent
        /// to go on with the import.
        /// </summary>
        private static Boolean ShowImportWarningMessage()
        {
            MessageBoxResult result = IoC.Get<IMessageBoxService>()
                .Show(Application.Current?.MainWindow,
                Resources.ImportSafetyConfigAsScgWarningMessage, Resources.ImportSafetyConfigCaption, MessageBoxButton.OKCancel, MessageBoxImage.Information, MessageBoxResult.Cancel);

            return result != MessageBoxResult.Cancel;
        }

        /// <summary>
        /// A blank path means the dialog was dismissed and returns false without a message. A path
        /// to a missing file is logged as a failed import before returning false.
        /// </summary>
        private static Boolean ValidateSelectedFile(String importFilePath)
        {
            if (String.IsNullOrWhiteSpace(importFilePath))
            {
                return false;
            }

            if (!File.Exists(importFilePath))
            {
                IoC.Get<IMessageService>().AppendMessage(string.Format(Resources.ImportSafetyConfigFailedMessage, Resources.SelectedFileDoesNotExist), MessageLevel.Error);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Cleans up all added child nodes.
        /// </summary>
        private void CleanupChildNodes()
        {
            // The forwarding handler is detached first, so the old monitoring nodes no longer
            // raise events through this node once they are disposed and dropped.
            toolMonitoring.ChildNodesStructureChanged -= OnChildNodesStructureChanged;

            spaceMonitoringNode.ChildNodesStructureChanged -= OnChildNodesStructureChanged;

            // Each Dispose call runs SafetyNodeBase.Dispose, which disposes that child's own
            // children recursively before this list is emptied.
            foreach (SafetyNodeBase childNode in ChildNodes)
            {
                childNode.Dispose();
            }

            // The list must be empty before LoadNodes runs again; otherwise the rebuilt children
            // would sit beside the old ones.
            ChildNodes.Clear();
        }

        /// <summary>
        /// The commands are yielded lazily, so a new set is built each time Actions is enumerated.
        /// These entries come before the base class's actions.
        /// </summary>
        private IEnumerable<IContextMenuCommand> CreateContextMenu()
        {
            yield return new ContextMenuCommand(
                () => { printService.ShowPrintDialog(ControllerId); }, "PrintSafety",
                Resources.PrintSafetyConfig);

            yield return new ContextMenuCommand(() => { ImportScgAction(); }, "SafetyConfigSCGImport",
                Resources.ImportSafetyConfigScg);

            // Only this entry passes an enable check, EvaluateOptionForXmlImport.
            yield return new ContextMenuCommand(() => { ImportXmlAction(); }, "SafetyConfigXMLImport",
                Resources.ImportSafetyConfigXml, evaluateIsEnabled: EvaluateOptionForXmlImport);

            yield return new ContextMenuCommand(() => { ExportScgAction(); }, "SafetyConfigSCGExport",
                Resources.ExportSafetyConfigScg);

            yield return new ContextMenuCommand(() => { ExportXmlAction(); }, "SafetyConfigXMLExport",
                Resources.ExportSafetyConfigXml);
        }

        private Boolean EvaluateOptionForXmlImport()
        {
            // XML import is enabled when either the F or the FX2ProfiNet option package is
            // installed for this controller.
            return safetyOptionProvider.IsSafetyOptionPackageInstalled(SafetyOptionType.F, ControllerId) ||
                   safetyOptionProvider.IsSafetyOptionPackageInstalled(SafetyOptionType.FX2ProfiNet, ControllerId);
        }

        private void ImportAction(String importFilePath)
        {
            IImportSafetyConfigCommand importSafetyConfig = IoC.Get<IImportSafetyConfigCommand>();

            // The result and reason are reported only after the rebuild below. The tree is
            // therefore rebuilt whether the import succeeded, failed or was not supported.
            ImportExportResult importResult = importSafetyConfig.Handle(ControllerId, importFilePath, out String reason);
            ISelectionManager selectionManager = IoC.Get<ISelectionManager>();
            //Is necessary to clear the selection otherwise the sub nodes won't update
            selectionManager.Clear();
            // The children are torn down and recreated rather than updated, so they read the
            // configuration again. The event raised in between tells listeners that the old
            // children are gone.
            CleanupChildNodes();
            OnChildNodesStructureChanged(this, EventArgs.Empty);
            LoadNodes();
            // After the rebuild, the selection is put back on this node, which is the one that
            // survives the import.
            selectionManager.SetSelection(this);

            MessageImportResult(importResult, reason);
        }

        private void ImportScgAction()
        {
            if (!SelectImportScgFileDialog(out String importFilePath))
            {
                return;
            }

            ImportAction(importFilePath);
        }

        private void ImportXmlAction()
        {
            if (!SelectImportXmlFileDialog(out String importFilePath))
            {
                return;
            }

            ImportAction(importFilePath);
        }

        private void ExportAction(String exportFilePath)
        {
            IExportSafetyConfigCommand exportSafetyConfig = IoC.Get<IExportSafetyConfigCommand>();
            // Unlike import, export leaves the child nodes untouched.
            ImportExportResult exportResult = exportSafetyConfig.Handle(ControllerId, exportFilePath, out String reason);
            MessageExportResult(exportResult, reason);
        }

        private void ExportScgAction()
        {
            if (!CreateExportFileDialog(ExportFileExtension.Scg, out String exportFilePath))
            {
                return;
            }

            ExportAction(exportFilePath);
        }

        private void ExportXmlAction()
        {
            if (!CreateExportFileDialog(ExportFileExtension.Xml, out String exportFilePath))
            {
                return;
            }

            ExportAction(exportFilePath);
        }

        /// <summary>
        /// Returns true only when the save dialog gives a non-empty path. An extension with no case
        /// here skips the dialog and returns false with an empty path.
        /// </summary>
        private static Boolean CreateExportFileDialog(ExportFileExtension fileExtension, out String exportFilePath)
        {
            String filePath;
            switch (fileExtension)
            {
                case ExportFileExtension.Scg:
                    filePath = IoC.Get<IFileDialogService>().SaveFileDialog(
                        string.Empty, string.Empty, "Safety configuration (*.scg)|*.scg", ".scg");
                    break;
                case ExportFileExtension.Xml:
                    filePath = IoC.Get<IFileDialogService>().SaveFileDialog(
                        string.Empty, string.Empty, "Safety configuration (*.xml)|*.xml", ".xml");
                    break;
                default:
                    filePath = String.Empty;
                    break;
            }

            exportFilePath = filePath;
            return !String.IsNullOrEmpty(exportFilePath);
        }

        /// <summary>
        /// Adds the nine children in a fixed sequence, each created with this node's ControllerId.
        /// It is called from the constructor and again after each import. Only the tool- and
        /// space-monitoring nodes get the forwarding handler attached.
        /// </summary>
        private void LoadNodes()
        {
            //Safety cell Space
            ChildNodes.Add(new SafetyCellSpaceNode(ControllerId));

            //Tool Monitoring
            toolMonitoring = new ToolMonitoringNode(ControllerId);
            toolMonitoring.ChildNodesStructureChanged += OnChildNodesStructureChanged;
            ChildNodes.Add(toolMonitoring);

            //Space Monitoring
            spaceMonitoringNode = new SpaceMonitoringNode(ControllerId);
            spaceMonitoringNode.ChildNodesStructureChanged += OnChildNodesStructureChanged;
            ChildNodes.Add(spaceMonitoringNode);

            //Reference Position
            ReferencePositionNode referencePositionNode = new ReferencePositionNode(ControllerId);

            ChildNodes.Add(referencePositionNode);

            //AxisMonitoring
            AxisMonitoringNode axisMonitoringNode = new AxisMonitoringNode(ControllerId);

            ChildNodes.Add(axisMonitoringNode);

            //VelocityMonitoring
            VelocityMonitoringNode velocityNode = new VelocityMonitoringNode(ControllerId);

            ChildNodes.Add(velocityNode);

            //Braking before restricted areas
            BrakingBeforeRestrictedAreasNode brakingBeforeRestrictedAreasNode = new BrakingBeforeRestrictedAreasNode(ControllerId);

            ChildNodes.Add(brakingBeforeRestrictedAreasNode);

            HardwareOptionsNode hardwareOptionsNode = new HardwareOptionsNode(ControllerId);

            ChildNodes.Add(hardwareOptionsNode);

            CommunicationParameterNode communicationParameterNode = new CommunicationParameterNode(ControllerId);

            ChildNodes.Add(communicationParameterNode);
        }

        /// <summary>
        /// The original sender is passed through, so listeners see which child changed rather than
        /// this node.
        /// </summary>
        private void OnChildNodesStructureChanged(Object sender, EventArgs e)
        {
            ChildNodesStructureChanged?.Invoke(sender, e);
        }
    }
}
