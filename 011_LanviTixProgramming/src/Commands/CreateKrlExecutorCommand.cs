/*
 * Adds a KRL executor to the component that is active in the author context, once that component
 * meets every prerequisite. The constructor sets the canExecute and executeAction delegates and
 * subscribes to ActiveComponentChanged, so availability is re-evaluated each time the active
 * component changes. Dispose removes that subscription. ExecuteCommand first runs CheckAllowed,
 * which stops at the first unmet prerequisite and reports it in an error message box. It calls
 * KrlExecutor.Create only when every check passes.
 */
using System;
using System.Linq;
using System.Windows;
using System.ComponentModel.Composition;

using TelveVo.Create3D;
using TelveVo.UX.Shared;

using LanviTix.ProgrammingCore.Execution;

using IconNames = LanviTix.Programming.Icons.IconNames;

namespace LanviTix.Programming.Commands
{
    /// <summary>
    /// With a shared creation policy, the MEF container supplies one instance of this command.
    /// </summary>
    [Export(typeof(IActionItem))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class CreateKrlExecutorCommand : ActionItem, IDisposable
    {
        private readonly IAuthorContext authorContext;
        private readonly IMessageBoxService messageBox;

        private bool disposed;

        [ImportingConstructor]
        public CreateKrlExecutorCommand(
            [Import] IAuthorContext authorContext,
            [Import] IMessageBoxService messageBox) :
            base(
                "CreateKrlExecutorCommand",
                Properties.Resources.CreateKrlExecutorCommand,
                IconNames.KrlExecutorIcon,
                null,
                "ButtonTool",
                true,
                true)
        {
            this.authorContext = authorContext;
            this.messageBox = messageBox;

            // canExecute decides whether the command is enabled, and executeAction runs when it is
            // invoked.
            canExecute = this.CanExecuteCommand;
            executeAction = this.ExecuteCommand;

            ToolTipVisibility = Visibility.Visible;
            ToolTipHeader = Properties.Resources.CreateKrlExecutorCommand;
            ToolTipContent = Properties.Resources.CreateKrlExecutorCommandToolTip;
            ToolTipHeaderSeparatorVisibility = Visibility.Collapsed;
            ToolTipFooterSeparatorVisibility = Visibility.Collapsed;
            ContextFilter = "Author";
            
            // The author context keeps a reference to this instance through the handler until
            // Dispose detaches it.
            this.authorContext.ActiveComponentChanged += this.OnActiveComponentChanged;
        }

        #region IDisposable
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // The disposed flag ensures the handler is removed at most once. A call with disposing
            // false unsubscribes nothing but still marks the instance as disposed.
            if (this.disposed == false && disposing)
            {
                this.authorContext.ActiveComponentChanged -= this.OnActiveComponentChanged;
            }

            this.disposed = true;
        }

        #endregion

        /// <summary>
        /// Only the presence of an active component is tested here. The stricter prerequisites are
        /// checked in CheckAllowed at execution, so the command can be enabled and still end in an
        /// error message.
        /// </summary>
        private bool CanExecuteCommand()
        {
            return this.authorContext.ActiveComponent != null;
        }

        /// <summary>
        /// The checks run in a fixed order: no existing KRL executor, a non-empty TrafoName, an
        /// IRobotExecutor behavior, and a robot controller. Each failure shows its own message and
        /// returns false.
        /// </summary>
        private bool CheckAllowed(ISimComponent simComponent)
        {
            // check if a krlexecutor has been created already          
            if (simComponent.GetKrlExecutor() != null)
            {
                this.messageBox.Show(Properties.Resources.CreateKrlExecutorCommandKrlExecutorExists,
                    Properties.Resources.CreateKrlExecutorCommand, MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }

            // check trafoname property
            IProperty trafonameProperty = simComponent.GetProperty("TrafoName");
            // A missing property, a non-string value (which "as string" turns into null) and an
            // empty string all count as missing.
            if (string.IsNullOrEmpty(trafonameProperty?.Value as string))
            {
                this.messageBox.Show(Properties.Resources.CreateKrlExecutorCommandTrafonameMissing,
                    Properties.Resources.CreateKrlExecutorCommand, MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }

            // check robotexecutor
            IRobotExecutor robotExc = simComponent
                .Behaviors.OfType<IRobotExecutor>()
                .FirstOrDefault();
            if (robotExc == null)
            {
                this.messageBox.Show(Properties.Resources.CreateKrlExecutorCommandRobotExecutorMissing,
                    Properties.Resources.CreateKrlExecutorCommand, MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }
                // check robotcontroller
            if (simComponent.GetRobot()?.RobotController == null)
            {
                this.messageBox.Show(Properties.Resources.CreateKrlExecutorCommandRobotControllerMissing,
                   Properties.Resources.CreateKrlExecutorCommand, MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }

            return true;
        }

        private void ExecuteCommand()
        {
            ISimComponent simComponent = this.authorContext.ActiveComponent;

            if (this.CheckAllowed(simComponent))
            {
                // create simulation compiler element
                LanviTix.ProgrammingCore.Execution.KrlExecutor.Create(simComponent);
            }
        }

        private void OnActiveComponentChanged(object sender, ActiveComponentChangedEventArgs e)
        {
            this.EvaluateCanExecute();
        }
    }
}
