/*
 * Replaces the ribbon's robot-exchange button with one that handles KSS robots itself and forwards
 * every other robot to the command registered as "ExchangeRobot". For a KSS robot, executing opens
 * a command panel, recolors the other components and starts a component pick loop. Each pick is
 * checked by the robot exchange service, painted green, and enables Apply only if the exchange is
 * allowed. Apply and Close both clear the shared state and restore the saved materials; Apply then
 * queues the exchange on the WPF dispatcher. Enablement is re-evaluated when the active robot, the
 * simulation state or the wrapped command's CanExecute changes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Linq;
using Caliburn.Micro;
using LanviTix.Programming.Properties;
using LanviTix.ProgrammingCore;
using LanviTix.ProgrammingCore.Conversion;
using LanviTix.ProgrammingCore.Exchange;
using LanviTix.Properties;
using TelveVo.Create3D;
using TelveVo.UX.Shared;
using SimulationStateChangedEventArgs = LanviTix.ProgrammingCore.SimulationStateChangedEventArgs;

namespace LanviTix.Programming.Commands
{
    [Export(typeof(IActionItem))]
    [Export(typeof(IPlugin))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class LandaliaExchangeRobotCommand : ActionItem, IPropertyProvider, INotifyPropertyCollectionChanged, IPlugin
    {
        /// <summary>
        /// Original material and inheritance mode of each recolored component's root node.
        /// HighlightNodes fills it and RestoreNodeMaterials consumes it. A candidate's temporary
        /// green or yellow never overwrites these entries, so restoring brings back the look from
        /// before the command started.
        /// </summary>
        private readonly Dictionary<ISimComponent, Tuple<IMaterial, MaterialInheritance>> nodeMaterialMap;
        private readonly ITeachContext teachContext;
        private readonly ISimulationControl simulationControl;
        private readonly IRenderService renderService;
        private readonly Lazy<IRobotExchange> robotExchange;
        private readonly Lazy<ICommandRegistry> commandRegistry;

        /// <summary>
        /// Non-null only while a KSS exchange panel is open; PickReceived ignores picks once it is
        /// cleared.
        /// </summary>
        private GenericCommandPanelAction currentCommandPanel;
        private PickAction pickAction;

        /// <summary>
        /// Looked up by name on the first highlight in EnsureMaterials and then cached for the life
        /// of the command.
        /// </summary>
        private IMaterial allowedHighlightColor;
        private IMaterial notAllowedHighlightColor;
        private IMaterial pickedHighlightColor;

        [ImportingConstructor]
        public LandaliaExchangeRobotCommand(
            [Import] ITeachContext teachContext,
            [Import] ISimulationControl simulationControl,
            [Import] IRenderService renderService,
            [Import] Lazy<IRobotExchange> robotExchange,
            Lazy<ICommandRegistry> commandRegistry
        ) : base("LandaliaExchangeRobotCommand", "ExchangeRobotCommandTextId", "rRobotExchange", null, "ButtonTool", true, true)
        {
            this.teachContext = teachContext;
            this.simulationControl = simulationControl;
            this.renderService = renderService;
            this.robotExchange = robotExchange;
            this.commandRegistry = commandRegistry;
            nodeMaterialMap = new Dictionary<ISimComponent, Tuple<IMaterial, MaterialInheritance>>();

            // Routes the base action item's enable check and execution through the KSS/non-KSS
            // split below.
            canExecute = CanExecuteCommand;
            executeAction = ExecuteCommand;

            ToolTipVisibility = System.Windows.Visibility.Visible;
            ToolTipHeader = Localization.GetText("ExchangeRobotCommandToolTipHeader");
            ToolTipContent = Localization.GetText("ExchangeRobotCommandToolTipContent");
            ToolTipHeaderSeparatorVisibility = System.Windows.Visibility.Collapsed;
            ToolTipFooterSeparatorVisibility = System.Windows.Visibility.Collapsed;
            ContextFilter = "Teach";
            ToolSize = ToolSizingMode.Large;

            // Enablement depends on the active robot's kind and on the simulation state, so both
            // events trigger a fresh evaluation.
            teachContext.ActiveRobotChanged += OnActiveRobotChanged;
            simulationControl.SimulationStateChanged += OnSimulationStateChanged;
        }

        // IPropertyProvider implementation
        public event EventHandler PropertyCollectionChanged;
        /// <summary>
        /// The value lambdas read the current state each time they are evaluated, so PickReceived
        /// only needs to raise PropertyCollectionChanged. The warning row is listed only after a
        /// refused pick with a message; the safety info row is always listed.
        /// </summary>
        public IEnumerable<IPropertyDescriptor> GetProperties()
        {
            yield return PropertySetup.For("SelectedRobot", () => (SelectedRobot as INamed)?.Name ?? string.Empty).WithDisplayName(Programming.Properties.Resources.SelectedRobot);
            yield return PropertySetup.For("ExchangedRobot", () => (ExchangeRobot as INamed)?.Name ?? string.Empty).WithDisplayName(Programming.Properties.Resources.ExchangeWithRobot);
            if (!string.IsNullOrEmpty(NoExchangeMessage))
                yield return PropertySetup.For("NoExchange", () => $"{Programming.Properties.Resources.NoRobotExchange} {NoExchangeMessage}").UseInfoBox(InfoTextStyle.Warning);
            yield return PropertySetup.For("NoExchangeForSafety", () => $"{Programming.Properties.Resources.NoExchangeForSafety}").UseInfoBox(InfoTextStyle.Info);
        }

        public IActionItem OriginalVcCommand { get; private set; }

        public IRobot SelectedRobot { get; private set; }

        public IRobot ExchangeRobot { get; private set; }

        public string NoExchangeMessage { get; private set; }

        // Command/IPlugin
        public void Initialize()
        {
            // If no command with this id is registered, CanExecuteCommand returns false for every
            // non-KSS robot.
            OriginalVcCommand = commandRegistry.Value.FindItem("ExchangeRobot");
            if (OriginalVcCommand != null)
            {
                OriginalVcCommand.PropertyChanged += OnOriginalVcCommandPropertyChanged;
            }
        }

        public void Exit()
        {
            if (OriginalVcCommand != null)
            {
                OriginalVcCommand.PropertyChanged -= OnOriginalVcCommandPropertyChanged;
            }
        }

        /// <summary>
        /// Example: with a KSS robot active and the simulation running, the button is disabled
        /// whatever the wrapped command says. With any other robot, or none, it mirrors the wrapped
        /// command's CanExecute.
        /// </summary>
        private bool CanExecuteCommand()
        {
            if (IsKssRobot(teachContext.ActiveRobot))
            {
                return simulationControl.SimulationState == SimulationState.NotRunning;
            }
            return OriginalVcCommand != null && OriginalVcCommand.CanExecute;
        }

        private void ExecuteCommand()
        {
            if (IsKssRobot(teachContext.ActiveRobot))
            {
                ExecuteKssExchange();
            }
            else
            {
                OriginalVcCommand.Execute();
            }
        }

        /// <summary>
        /// Clears any earlier session first, so re-executing leaves no old highlights or pending
        /// pick behind. The selected robot is fixed here and is excluded from highlighting and from
        /// becoming a candidate.
        /// </summary>
        private void ExecuteKssExchange()
        {
            CleanupExchange();
            SelectedRobot = teachContext.ActiveRobot;
            currentCommandPanel = new GenericCommandPanelAction(string.Format(Programming.Properties.Resources.ExchangeRobot, SelectedRobot.Name), Localization.GetText("ExchangeRobotCommandPanelDescription"), this, OnApply, OnCancel)
            {
                ApplyButtonText = Programming.Properties.Resources.Apply,
                CanApply = false,
                CancelButtonText = Programming.Properties.Resources.Close,
            };
            EventMng.Publish(new CommandPanelShowMessage(currentCommandPanel));
            HighlightNodes();
            StartPicking();
        }

        /// <summary>
        /// Cancels a running pick before starting a new component-only pick, so at most one pick is
        /// active.
        /// </summary>
        private void StartPicking()
        {
            pickAction?.Cancel();
            pickAction = new PickAction
            {
                Filter = SelectionTypes.Component,
            };
            pickAction.StartAction(PickReceived, null);
        }

        private void CleanupExchange()
        {
            SelectedRobot = null;
            ExchangeRobot = null;
            NoExchangeMessage = null;
            currentCommandPanel = null;
            pickAction?.Cancel();
            pickAction = null;
            RestoreNodeMaterials();
        }

        private void PickReceived(object sender, ResultCompletionEventArgs e)
        {
            // A cancelled pick, or one arriving after the panel closed, ends the loop without
            // re-arming picking.
            if (e.WasCancelled || currentCommandPanel == null)
                return;

            // The previous candidate goes back to yellow, because only allowed KSS robots become
            // candidates.
            IRobot currentExchangeRobot = ExchangeRobot;
            if (currentExchangeRobot != null)
            {
                currentExchangeRobot.Component.RootNode.MaterialInheritance = MaterialInheritance.Override;
                currentExchangeRobot.Component.RootNode.Material = allowedHighlightColor;
                ExchangeRobot = null;
            }

            IRobot mayBeExchangeRobot = (pickAction.PickResult.PickedObject as ISimNode)?.Component.GetRobot();
            // A KSS robot other than the selected one becomes the candidate even when the exchange
            // is refused; then the refusal message is shown and Apply stays disabled. Empty space,
            // non-robots, non-KSS robots and the selected robot leave no candidate.
            if (mayBeExchangeRobot != null && mayBeExchangeRobot != SelectedRobot && IsKssRobot(mayBeExchangeRobot))
            {
                bool canExchange = robotExchange.Value.CanExchange(SelectedRobot, mayBeExchangeRobot, out string noExchangeMessage);
                NoExchangeMessage = canExchange ? null : noExchangeMessage;
                ExchangeRobot = mayBeExchangeRobot;
                var rootNode = (pickAction.PickResult.PickedObject as ISimNode).Component.RootNode;
                rootNode.MaterialInheritance = MaterialInheritance.Override;
                rootNode.Material = pickedHighlightColor;
                currentCommandPanel.CanApply = canExchange;
            }
            else
            {
                NoExchangeMessage = null;
                currentCommandPanel.CanApply = false;
            }
            renderService.RequestRender();
            PropertyCollectionChanged?.Invoke(this, EventArgs.Empty);

            // Re-arms picking so the user can keep choosing until Apply or Close.
            StartPicking();
        }

        private void OnCancel()
        {
            CleanupExchange();
        }

        private bool OnApply()
        {
            // The robots are copied before CleanupExchange nulls the properties; the queued lambda
            // uses these copies.
            IRobot robotA = SelectedRobot;
            IRobot robotB = ExchangeRobot;
            CleanupExchange();
            // Execute KSS exchange robot operation after command panel are closed.
            System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                Exchange(robotA, robotB);
            }));
            return true;
        }

        private void OnOriginalVcCommandPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "CanExecute")
            {
                // Forward the evaluation to the original command.
                EvaluateCanExecute();
            }
        }

        private void OnSimulationStateChanged(object sender, SimulationStateChangedEventArgs e)
        {
            EvaluateCanExecute();
        }

        private void OnActiveRobotChanged(object sender, ActiveRobotChangeEventArgs e)
        {
            EvaluateCanExecute();
        }

        private static bool IsKssRobot(IRobot robot)
        {
            return robot?.Component != null && robot.Component.IsKssKinematic();
        }

        /// <summary>
        /// Example: with robots A (selected, KSS), B (KSS) and C (non-KSS) plus a table, B turns
        /// yellow, C and the table turn grey, and A keeps its material. Every overridden node's
        /// previous state is saved first.
        /// </summary>
        private void HighlightNodes()
        {
            EnsureMaterials();
            nodeMaterialMap.Clear();
            foreach (ISimComponent component in Application.World.Components)
            {
                IRobot robot = component.GetRobot();
                ISimNode rootNode = component.RootNode;
                if (robot != SelectedRobot)
                {
                    if (robot != null && IsKssRobot(robot))
                    {
                        nodeMaterialMap[component] = new Tuple<IMaterial, MaterialInheritance>(rootNode.Material, rootNode.MaterialInheritance);
                        rootNode.MaterialInheritance = MaterialInheritance.Override;
                        rootNode.Material = allowedHighlightColor;
                    }
                    else
                    {
                        nodeMaterialMap[component] = new Tuple<IMaterial, MaterialInheritance>(rootNode.Material, rootNode.MaterialInheritance);
                        rootNode.MaterialInheritance = MaterialInheritance.Override;
                        rootNode.Material = notAllowedHighlightColor;
                    }
                }
            }
            renderService.RequestRender();
        }

        /// <summary>
        /// First() throws if the application's materials contain no entry with that name, compared
        /// case-insensitively.
        /// </summary>
        private void EnsureMaterials()
        {
            if (allowedHighlightColor == null)
                allowedHighlightColor = Application.Materials.First(m => m.Name.Equals("yellow", StringComparison.OrdinalIgnoreCase));
            if (notAllowedHighlightColor == null)
                notAllowedHighlightColor = Application.Materials.First(m => m.Name.Equals("grey", StringComparison.OrdinalIgnoreCase));
            if (pickedHighlightColor == null)
                pickedHighlightColor = Application.Materials.First(m => m.Name.Equals("green", StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Components or root nodes that became invalid while the panel was open are skipped. The
        /// map is cleared either way, so the next session starts empty.
        /// </summary>
        private void RestoreNodeMaterials()
        {
            foreach (KeyValuePair<ISimComponent, Tuple<IMaterial, MaterialInheritance>> pair in nodeMaterialMap)
            {
                var materialInfo = pair.Value;
                if (pair.Key.IsValid && pair.Key.RootNode.IsValid)
                {
                    pair.Key.RootNode.MaterialInheritance = materialInfo.Item2;
                    pair.Key.RootNode.Material = materialInfo.Item1;
                }
            }
            nodeMaterialMap.Clear();
            renderService.RequestRender();
        }

        private void Exchange(IRobot robotA, IRobot robotB)
        {
            robotExchange.Value.Exchange(robotA, robotB);
        }
    }
}
