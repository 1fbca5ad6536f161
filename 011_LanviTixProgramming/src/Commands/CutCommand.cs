/*
 * Hands the current selection to the clipboard manager and enables itself only for selections that
 * can be moved together. The constructor subscribes to SelectionChanged so that CanExecuteCommand
 * is re-evaluated on every selection change, and Dispose removes that subscription.
 * CanExecuteCommand accepts three shapes of selection: programs only, exactly one directory, or
 * several directories that share a parent. It refuses any selection in which a selected item, or
 * anything nested under a selected directory, is a system or read-only item.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel.Composition;

using LanviTix.Programming.Commands.Clipboard;

using LanviTix.ProgrammingCore.Programs;

using TelveVo.Create3D;
using TelveVo.UX.Shared;

namespace LanviTix.Programming.Commands
{
    [Export(typeof(IActionItem))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class CutCommand : ActionItem, IDisposable
    {
        private readonly IClipboardManager clipboardManager;
        private readonly ISelectionManager selectionManager;

        [ImportingConstructor]
        public CutCommand(
            [Import] ISelectionManager selectionManager,
            [Import] IClipboardManager clipboardManager)
            : base("CutCommand",
                Properties.Resources.CutCommand,
                CutCommand.IconSource,
                null,
                "ButtonTool",
                true,
                true)
        {
            // Missing dependencies fail at construction rather than on the first selection change.
            this.selectionManager = selectionManager ?? throw new ArgumentNullException("selectionManager");
            this.clipboardManager = clipboardManager ?? throw new ArgumentNullException("clipboardManager");

            canExecute = this.CanExecuteCommand;
            executeAction = this.ExecuteCommand;

            ToolTipVisibility = System.Windows.Visibility.Visible;
            ToolTipHeader = Properties.Resources.AddDirectoryCommand;
            ToolTipContent = Properties.Resources.AddDirectoryCommandToolTip;
            ToolTipHeaderSeparatorVisibility = System.Windows.Visibility.Collapsed;
            ToolTipFooterSeparatorVisibility = System.Windows.Visibility.Collapsed;
            ContextFilter = "Teach";

            selectionManager.SelectionChanged += OnSelectionChanged;
        }

        #region IDisposable

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public static string IconSource => "rCut";

        protected virtual void Dispose(bool disposing)
        {
            selectionManager.SelectionChanged -= OnSelectionChanged;
        }

        #endregion

        private bool CanExecuteCommand()
        {
            IManagedProgram[] programsSelection = selectionManager.GetSelection<IManagedProgram>();
            IManagedDirectory[] directorySelection = selectionManager.GetSelection<IManagedDirectory>();

            // Mixed selections fall through to false. For example, two programs plus one directory
            // is refused, while two programs alone are accepted as long as neither is a system or
            // read-only program.
            if (programsSelection.Length > 0 && directorySelection.Length == 0)
            {
                return ContainsSystemFiles(programsSelection) == false;
            }

            if (programsSelection.Length == 0 && directorySelection.Length == 1)
            {
                return ContainsSystemFiles(directorySelection) == false;
            }

            if (programsSelection.Length == 0 && directorySelection.Length > 1)
            {
                if (ContainsSystemFiles(directorySelection))
                {
                    return false;
                }

                // Parents are compared by reference. For example, directories x and y under the
                // same parent A are allowed, but A/x together with B/y is refused.
                IManagedDirectory parent = directorySelection[0].Parent;
                return directorySelection.All(d => d.Parent == parent);
            }

            return false;
        }

        private void ExecuteCommand()
        {
            object[] items = selectionManager.GetAllSelected();
            // All selected objects, not only programs and directories, are passed to SetFiles
            // together with the flag set to true.
            clipboardManager.SetFiles(items.ToList(), true);
        }

        private void OnSelectionChanged(object sender, EventArgs e)
        {
            this.EvaluateCanExecute();
        }

        private bool ContainsSystemFiles(IEnumerable<IManagedProgram> programs)
        {
            return programs.Any(p => p.IsSystemProgram || p.IsReadOnly);
        }

        /// <summary>
        /// Walks each selected directory's subtree depth-first and stops at the first system or
        /// read-only directory or program. An empty collection yields false.
        /// </summary>
        private bool ContainsSystemFiles(IEnumerable<IManagedDirectory> directories)
        {
            foreach (IManagedDirectory directory in directories)
            {
                if (directory.IsSystemDirectory || directory.IsReadOnly)
                {
                    return true;
                }

                if (ContainsSystemFiles(directory.Programs))
                {
                    return true;
                }

                if (ContainsSystemFiles(directory.Directories))
                {
                    return true;
                }
            }

            return false;
        }
    }
}
