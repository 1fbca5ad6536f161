/*
 * Implements the toolbar command that connects the signals selected in the left and right IO tree
 * panels. It tries three kinds of connection in a fixed order: plain signal to signal, tech packet
 * to KRC IO adapter, and tech packet to FDT signal. Each Try method rebuilds the selection from
 * both panels through NodeToSignalConverter and asks the view model's MainConnectionManager
 * whether that kind of connect is allowed. CanExecute succeeds if any kind is allowed, and Execute
 * calls the matching Connect method with the same signals and the selected controllers'
 * SimComponents. Nothing is cached, so every check reflects the panels' selection at that moment.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using LanviTix.FieldBus.Icons;
using LanviTix.FieldBus.Interfaces;
using LanviTix.FieldBus.Properties;
using LanviTix.FieldBus.Sim.Interfaces;
using LanviTix.FieldBus.UI.IoMapping.Interface;
using TelveVo.Create3D;
using TelveVo.UX.Shared;
using ISignal = LanviTix.FieldBus.Interfaces.ISignal;

namespace LanviTix.FieldBus.UI.IoMapping.ViewModel.Command
{
    internal class ConnectSignalsCommand : ActionItem, ICommand
    {
        /// <summary>
        /// Source of both tree panels' selections and of MainConnectionManager, which decides on
        /// and performs every connect.
        /// </summary>
        private readonly IoMappingViewModel mappingViewModel;

        public ConnectSignalsCommand(IoMappingViewModel mappingViewModel) : base(
            "ConnectSignalsCommand", 
            Resource.IoMappingViewBtnConnectSignals, 
            iconName)
        {
            this.mappingViewModel = mappingViewModel;
        }

        public bool CanExecute(object parameter)
        {
            return CanExecuteAction();
        }

        /// <summary>
        /// Tied to WPF's CommandManager.RequerySuggested, so WPF re-runs CanExecute whenever it
        /// re-queries commands, for example after input or focus changes. Each run can make up to
        /// three CanConnect checks.
        /// </summary>
        public event System.EventHandler CanExecuteChanged
        {
            add => CommandManager.RequerySuggested += value;
            remove => CommandManager.RequerySuggested -= value;
        }

        public void Execute(object parameter)
        {
            ExecuteAction();
        }

        private bool CanExecuteAction()
        {
            return TryConnect();
        }

        private void ExecuteAction()
        {
            // Shows the wait cursor until the dispatcher next becomes idle; see UiServices.
            UiServices.SetBusyState();

            if (TryConnectSignals(
                out var signalsLeft,
                out var signalsRight))
            {
                mappingViewModel.MainConnectionManager.Connect(
                    signalsLeft,
                    signalsRight,
                    mappingViewModel.IoTreePanelLeft.SelectedController.SimComponent,
                    mappingViewModel.IoTreePanelRight.SelectedController.SimComponent);

                // A plain signal connect ends the command here, so the tech packet paths are not
                // tried.
                return;
            }

            // Unlike the first branch, a successful KRC connect does not return, so the FDT check
            // below is still evaluated afterwards against the selection as it then stands.
            if (TryConnectTechPacketAndKrcSignals(
                out signalsLeft,
                out signalsRight))
            {
                mappingViewModel.MainConnectionManager.ConnectTechPacketAndKrcSignals(
                    signalsLeft,
                    signalsRight,
                    mappingViewModel.IoTreePanelLeft.SelectedController.SimComponent,
                    mappingViewModel.IoTreePanelRight.SelectedController.SimComponent);
            }

            if (TryConnectTechPacketAndFdtSignals(
                out signalsLeft,
                out signalsRight))
            {
                mappingViewModel.MainConnectionManager.ConnectTechPacketAndFdtSignals(
                    signalsLeft,
                    signalsRight,
                    mappingViewModel.IoTreePanelLeft.SelectedController.SimComponent,
                    mappingViewModel.IoTreePanelRight.SelectedController.SimComponent);
            }
        }

        /// <summary>
        /// Runs the same checks in the same order as ExecuteAction. Only the bool result is used
        /// here, and the out lists are discarded.
        /// </summary>
        private bool TryConnect()
        {
            if (TryConnectSignals(
                out var signalsLeft,
                out var signalsRight))
            {
                return true;
            }

            if (TryConnectTechPacketAndKrcSignals(
                out signalsRight,
                out signalsLeft))
            {
                return true;
            }

            if (TryConnectTechPacketAndFdtSignals(
                out signalsLeft,
                out signalsRight))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Fills both out parameters with empty lists first, since C# requires out values on every
        /// return path. Callers use them only when true is returned.
        /// </summary>
        private bool TryConnectSignals(
            out IEnumerable<ISignal> signalsLeft,
            out IEnumerable<ISignal> signalsRight)
        {
            signalsLeft = new List<ISignal>();
            signalsRight = new List<ISignal>();

            // Get simcomponents
            var componentLeft = mappingViewModel.IoTreePanelLeft.SelectedController?.SimComponent;
            var componentRight = mappingViewModel.IoTreePanelRight.SelectedController?.SimComponent;

            // Get signals selection
            var nodeToSignalConverterLeft = new NodeToSignalConverter(mappingViewModel.IoTreePanelLeft.SelectedDataItems);
            var nodeToSignalConverterRight = new NodeToSignalConverter(mappingViewModel.IoTreePanelRight.SelectedDataItems);

            // At least one signal on each side needed
            if (!nodeToSignalConverterLeft.HasSignals || !nodeToSignalConverterRight.HasSignals)
            {
                return false;
            }

            // Any tech packet signal on either side rules out a plain connect, which leaves such
            // selections to the two tech packet paths. Example: one tech packet on the left and
            // two ordinary signals on the right returns false here.
            if (nodeToSignalConverterLeft.Signals.Any(x => x is ISimTechPacketSignal)
                || nodeToSignalConverterRight.Signals.Any(x => x is ISimTechPacketSignal))
            {
                return false;
            }

            // Assigned before CanConnect, so on a false result the out values hold the selection
            // rather than empty lists.
            signalsLeft = nodeToSignalConverterLeft.Signals;
            signalsRight = nodeToSignalConverterRight.Signals;

            if (mappingViewModel.MainConnectionManager.CanConnect(
                nodeToSignalConverterLeft.Signals, 
                nodeToSignalConverterRight.Signals,
                componentLeft,
                componentRight))
            {
                return true;
            }

            return false;
        }

        // Enables the "Tech Packet to FDT signal" connect
        private bool TryConnectTechPacketAndFdtSignals(
            out IEnumerable<ISignal> signalsLeft,
            out IEnumerable<ISignal> signalsRight)
        {
            signalsLeft = new List<ISignal>();
            signalsRight = new List<ISignal>();

            // Get simcomponents
            var componentLeft = mappingViewModel.IoTreePanelLeft.SelectedController?.SimComponent;
            var componentRight = mappingViewModel.IoTreePanelRight.SelectedController?.SimComponent;

            // Get signals selection
            var nodeToSignalConverterLeft = new NodeToSignalConverter(mappingViewModel.IoTreePanelLeft.SelectedDataItems);
            var nodeToSignalConverterRight = new NodeToSignalConverter(mappingViewModel.IoTreePanelRight.SelectedDataItems);

            // At least one signal on each side needed
            if (!nodeToSignalConverterLeft.HasSignals || !nodeToSignalConverterRight.HasSignals)
            {
                return false;
            }

            signalsLeft = nodeToSignalConverterLeft.Signals;
            signalsRight = nodeToSignalConverterRight.Signals;

            // Unlike TryConnectSignals, tech packet signals are not filtered out here; whether the
            // pair fits is left to CanConnectTechPacketAndFdtSignals.
            if (mappingViewModel.MainConnectionManager.CanConnectTechPacketAndFdtSignals(
                nodeToSignalConverterLeft.Signals, 
                nodeToSignalConverterRight.Signals,
                componentLeft,
                componentRight))
            {
                return true;
            }

            return false;
        }

        // Enables the "Tech Packet to Krc Io adapter" connect
        private bool TryConnectTechPacketAndKrcSignals(
            out IEnumerable<ISignal> signalsLeft,
            out IEnumerable<ISignal> signalsRight)
        {
            signalsLeft = new List<ISignal>();
            signalsRight = new List<ISignal>();

            // Get simcomponents
            var componentLeft = mappingViewModel.IoTreePanelLeft.SelectedController?.SimComponent;
            var componentRight = mappingViewModel.IoTreePanelRight.SelectedController?.SimComponent;

            // Get signals selection
            var nodeToSignalConverterLeft = new NodeToSignalConverter(mappingViewModel.IoTreePanelLeft.SelectedDataItems);
            var nodeToSignalConverterRight = new NodeToSignalConverter(mappingViewModel.IoTreePanelRight.SelectedDataItems);

            // At least one signal on each side needed
            if (!nodeToSignalConverterLeft.HasSignals || !nodeToSignalConverterRight.HasSignals)
            {
                return false;
            }
            
            signalsLeft = nodeToSignalConverterLeft.Signals;
            signalsRight = nodeToSignalConverterRight.Signals;

            // Same steps as the FDT variant, differing only in the CanConnect check used.
            if (mappingViewModel.MainConnectionManager.CanConnectTechPacketAndKrcSignals(
                nodeToSignalConverterLeft.Signals, 
                nodeToSignalConverterRight.Signals,
                componentLeft,
                componentRight))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Static field, initialized before the first instance is built, so it is ready when the
        /// constructor passes it to the base class.
        /// </summary>
        private static readonly string iconName = IconNames.SingleConnection;
    }
}
