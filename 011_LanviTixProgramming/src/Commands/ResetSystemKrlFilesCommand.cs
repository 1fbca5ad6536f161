/*
 * Provides a Teach-context ribbon action that asks for a Yes/No confirmation, with No as the
 * default, and then has the active program manager reset its system programs. The action is
 * enabled only while an active, writable program manager exists. Availability is re-evaluated
 * whenever the environment's active component changes, and Dispose detaches that handler once.
 */
using System;
using System.ComponentModel.Composition;
using TelveVo.UX.Shared;
using System.Windows;
using LanviTix.Programming.Icons;
using LanviTix.Programming.Properties;
using LanviTix.ProgrammingCore;
using LanviTix.ProgrammingCore.Programs;
using TelveVo.Create3D;

namespace LanviTix.Programming.Commands
{
    [Export(typeof(IActionItem))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class ResetSystemKrlFilesCommand : ActionItem, IDisposable
    {
        private readonly IMessageBoxService messageBox;
        private readonly IProgrammingEnvironment programmingEnvironment;
        private bool disposed;

        [ImportingConstructor]
        public ResetSystemKrlFilesCommand(IProgrammingEnvironment programmingEnvironment, IMessageBoxService messageBox)
            : base(nameof(ResetSystemKrlFilesCommand), Resources.ResetSystemKrlFiles, IconNames.ResetSystemKrlFilesIcon, executeAction: null, "BigButtonTool", true, true)
        {
            this.programmingEnvironment = programmingEnvironment;
            this.messageBox = messageBox;
            // The delegates are assigned here because the base constructor cannot take instance
            // methods from a constructor initializer.
            canExecute = CanExecuteCommand;
            executeAction = ExecuteCommand;
            ContextFilter = "Teach";
            // This subscription stays in place until Dispose is called.
            programmingEnvironment.ActiveComponentChanged += OnActiveComponentChanged;

            ToolTipVisibility = Visibility.Visible;
            ToolTipHeader = Resources.ResetSystemKrlFiles;
            ToolTipContent = Resources.ResetSystemKrlFilesToolTip;
            ToolTipHeaderSeparatorVisibility = Visibility.Collapsed;
            ToolTipFooterSeparatorVisibility = Visibility.Collapsed;
            ContextFilter = "Teach";
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // The disposed flag makes repeated Dispose calls do nothing after the first.
            if (!disposed && disposing)
            {
                programmingEnvironment.ActiveComponentChanged -= OnActiveComponentChanged;
            }

            disposed = true;
        }

        /// <summary>
        /// A missing manager or a read-only one disables the action.
        /// </summary>
        private bool CanExecuteCommand()
        {
            IProgramManager manager = programmingEnvironment.ActiveProgramManager;
            return manager != null && !manager.IsReadOnly;
        }

        private void ExecuteCommand()
        {
            // Only an explicit Yes continues; No, which is also the default button, or any other
            // result returns without changes.
            if (messageBox.Show(Resources.ResetSystemKrlFilesWarning, Resources.ResetSystemKrlFiles, MessageBoxButton.YesNo, MessageBoxImage.Exclamation, MessageBoxResult.No) != MessageBoxResult.Yes)
            {
                return;
            }

            programmingEnvironment.ActiveProgramManager.ResetSystemPrograms();
        }

        private void OnActiveComponentChanged(object sender, EventArgs e)
        {
            EvaluateCanExecute();
        }
    }
}
