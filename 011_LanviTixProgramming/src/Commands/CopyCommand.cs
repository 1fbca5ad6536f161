/*
 * Copy command that puts the selected programs or directories on the clipboard manager. Enablement
 * is re-evaluated on every selection change, through a subscription made in the constructor and
 * removed in Dispose. Execution passes every selected object, as returned by the selection
 * manager, to the clipboard manager.
 */
using LanviTix.Programming.Commands.Clipboard;
using LanviTix.Programming.Properties;
using LanviTix.ProgrammingCore.Programs;
using System;
using System.ComponentModel.Composition;
using System.Linq;
using TelveVo.Create3D;
using TelveVo.UX.Shared;

namespace LanviTix.Programming.Commands
{
    [Export(typeof(IActionItem))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class CopyCommand : ActionItem, IDisposable
    {
        public static string IconSource => "rCopy";

        private readonly IClipboardManager clipboardManager;

        private readonly ISelectionManager selectionManager;

        [ImportingConstructor]
        public CopyCommand([Import] ISelectionManager selectionManager, [Import] IClipboardManager clipboardManager)
            : base("CopyCommand", Resources.CopyCommand, CopyCommand.IconSource, null, "ButtonTool", true, true)
        {
            // Both dependencies are required; null throws before any event subscription is made.
            this.selectionManager = selectionManager ?? throw new ArgumentNullException("selectionManager");
            this.clipboardManager = clipboardManager ?? throw new ArgumentNullException("clipboardManager");
            // The base ActionItem calls these delegates for enablement and execution.
            base.canExecute = CanExecuteCommand;
            base.executeAction = ExecuteCommand;
            base.ToolTipVisibility = System.Windows.Visibility.Visible;
            base.ToolTipHeader = Resources.CopyCommand;
            base.ToolTipContent = null;
            base.ToolTipHeaderSeparatorVisibility = System.Windows.Visibility.Collapsed;
            base.ToolTipFooterSeparatorVisibility = System.Windows.Visibility.Collapsed;
            base.ContextFilter = "Teach";
            selectionManager.SelectionChanged += OnSelectionChanged;
        }

        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Unsubscribes whatever the value of disposing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            selectionManager.SelectionChanged -= OnSelectionChanged;
        }

        /// <summary>
        /// Accepted selections are one or more programs with no directories, exactly one directory,
        /// or several directories that all share the first one's parent, compared by reference. An
        /// empty or mixed selection is rejected: two programs plus one directory gives false.
        /// </summary>
        private bool CanExecuteCommand()
        {
            IManagedProgram[] selection = selectionManager.GetSelection<IManagedProgram>();
            IManagedDirectory[] selection2 = selectionManager.GetSelection<IManagedDirectory>();
            if (selection.Length > 0 && selection2.Length == 0)
            {
                return true;
            }
            if (selection.Length == 0 && selection2.Length == 1)
            {
                return true;
            }
            if (selection.Length == 0 && selection2.Length > 1)
            {
                IManagedDirectory parent = selection2[0].Parent;
                return selection2.All((IManagedDirectory d) => d.Parent == parent);
            }
            return false;
        }

        private void ExecuteCommand()
        {
            // Takes every selected object, not only programs and directories.
            object[] allSelected = selectionManager.GetAllSelected();
            clipboardManager.SetFiles(allSelected.ToList(), false);
        }

        private void OnSelectionChanged(object sender, EventArgs e)
        {
            EvaluateCanExecute();
        }
    }
}
