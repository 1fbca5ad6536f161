/*
 * Deletes the selected programs and directories from the program tree and then tries to keep a
 * program active. The command is enabled only when something is selected and no selected item is a
 * system item or read-only. Execution deletes programs before directories, then checks one program
 * manager and picks a program to activate if that manager has none.
 */
using System.ComponentModel.Composition;
using System.Linq;

using LanviTix.ProgrammingCore.Programs;
using LanviTix.Programming.Properties;
using TelveVo.Create3D;

namespace LanviTix.Programming.Commands
{
    /// <summary>
    /// Command for deleting selected program from the program tree.     
    /// </summary>
    [Export(typeof(TelveVo.UX.Shared.IActionItem))]
    public class ProgramTreeDeleteCommand : TelveVo.UX.Shared.ActionItem
    {
        /// <summary>
        /// The selection is read both to decide enablement and to collect the items to delete.
        /// </summary>
        private readonly ISelectionManager selectionManager;

        /// <summary>
        /// Initializes a new instance of the ProgramTreeDeleteCommand class.
        /// </summary>   
        /// <param name="selectionManager">The selection manager.</param>
        [ImportingConstructor]
        public ProgramTreeDeleteCommand([Import]ISelectionManager selectionManager) 
            : base(nameof(ProgramTreeDeleteCommand), 
                   Resources.ProgramTreeDeleteCommand,
                   "rDelete",
                   null,
                   "ButtonTool",
                   true,
                   true)
        {
            this.selectionManager = selectionManager;
            // The ActionItem base calls these delegates to decide enablement and to run the
            // command.
            this.canExecute = new System.Func<bool>(this.CanExecuteCommand);
            this.executeAction = new System.Action(this.ExecuteCommand);

            ToolTipVisibility = System.Windows.Visibility.Visible;
            ToolTipHeader = Resources.ProgramTreeDeleteCommand;
            ToolTipContent = Resources.ProgramTreeDeleteCommandToolTip;
            ToolTipHeaderSeparatorVisibility = System.Windows.Visibility.Collapsed;
            ToolTipFooterSeparatorVisibility = System.Windows.Visibility.Collapsed;

            ContextFilter = "Teach";

            // Each selection change runs CanExecuteCommand again through EvaluateCanExecute.
            selectionManager.SelectionChanged += OnSelectionChanged;
        }

        private void OnSelectionChanged(object sender, System.EventArgs e)
        {
            EvaluateCanExecute();
        }

        private bool CanExecuteCommand()
        {
            var progs = selectionManager.GetSelection<IManagedProgram>();
            var dirs = selectionManager.GetSelection<IManagedDirectory>();

            // An empty selection disables delete.
            if (progs.Length == 0 && dirs.Length == 0)
            {
                return false;
            }

            // All returns true on an empty array, so a selection of directories only passes this
            // program check.
            if (!progs.All(d => !d.IsSystemProgram && !d.IsReadOnly))
            {
                return false;
            }

            if (!dirs.All(d => !d.IsSystemDirectory && !d.IsReadOnly))
            {
                return false;
            }

            return true;
        }

        private void ExecuteCommand()
        {
            // System items are filtered out again here, but read-only items are not.
            var dirs = selectionManager.GetSelection<IManagedDirectory>().Where(d => !d.IsSystemDirectory).ToArray();
            var progs = selectionManager.GetSelection<IManagedProgram>().Where(d => !d.IsSystemProgram).ToArray();

            if ((dirs.Length == 0) && (progs.Length == 0))
            {
                return;
            }

            // The manager is taken before anything is deleted, from the first program or else the
            // first directory. Only this one manager is checked afterwards, even if the selection
            // spans several managers.
            var manager = (progs.Length != 0) ? progs[0].Manager : dirs[0].Manager;

            // Programs are deleted first, then directories.
            foreach (var prog in progs)
            {
                prog.Delete();
            }

            foreach (var dir in dirs)
            {
                dir.Delete();                
            }

            // The active-program check runs only after all deletions are done.
            EnsureActiveProgram(manager);
        }

        private void EnsureActiveProgram(IProgramManager manager)
        {
            // A non-null ActiveProgram means the manager already has an active program, so nothing
            // else is done.
            if (manager.ActiveProgram != null)
            {
                // Program was active, manager made another program active - do nothing.
                return;
            }

            // The selection is read again after the deletions, and its first program, if any, is
            // activated.
            var program = selectionManager.GetSelection<IManagedProgram>().FirstOrDefault();
            if (program != null)
            {
                // No program was active, make prog active
                program.Activate();
                return;
            }

            var directory = selectionManager.GetSelection<IManagedDirectory>().FirstOrDefault();
            // The null-conditional yields a null program when no directory is selected, so control
            // falls through to the manager's own EnsureActiveProgram.
            program = directory?.Programs.FirstOrDefault();
            if (program != null)
            {
                // No program was active, directory was selected, make first directory program active
                program.Activate();
                return;
            }

            // If manager has a different program - make that active, if not - do nothing.
            manager.EnsureActiveProgram();
        }

    }
}
