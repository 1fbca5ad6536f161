/*
 * Removes the selected program from its KRL executor's simulation configuration. The command works
 * per programming context: CreateForContext builds a copy bound to another context that shares the
 * same selection manager. It is enabled only when exactly one program and no directory is
 * selected, the program belongs to this context's KRL robot executor, and the program is currently
 * configured. A submit program is configured when it appears in StartSubmits; any other program is
 * configured when its name equals ProgramModuleName. Executing removes the submit entry or clears
 * the module name, then selects the program again.
 */
using System;
using System.Linq;
using System.Windows;

using System.ComponentModel.Composition;

using LanviTix.Programming.Icons;

using LanviTix.ProgrammingCore;
using LanviTix.ProgrammingCore.Programs;
using LanviTix.ProgrammingCore.Execution;

using TelveVo.UX.Shared;
using TelveVo.Create3D;

namespace LanviTix.Programming.Commands
{
    [Export(typeof(IActionItem))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class DeselectProgramCommand : ProgramCommandBase
    {
        /// <summary>
        /// The environment is converted with "as", so an environment that does not implement
        /// IProgrammingContext passes null to the other constructor.
        /// </summary>
        [ImportingConstructor]
        public DeselectProgramCommand(
            ISelectionManager selectionManager,
            IProgrammingEnvironment programmingEnvironment)
            : this(selectionManager, programmingEnvironment as IProgrammingContext)
        {
        }

        public DeselectProgramCommand(
            ISelectionManager selectionManager,
            IProgrammingContext programmingContext) :
            base(
                selectionManager,
                programmingContext,
                "DeselectProgramCommand",
                Properties.Resources.DeselectProgramCommand,
                Properties.Resources.DeselectProgramCommandToolTip,
                IconNames.DeselectProgramIcon)
        {
        }

        public override IProgrammingActionItem CreateForContext(IProgrammingContext programmingContext)
        {
            return new DeselectProgramCommand(this.SelectionManager, programmingContext);
        }

        /// <summary>
        /// This class subscribes to nothing itself, so there is nothing to release here.
        /// </summary>
        protected override void OnDispose()
        {
            // do nothing here
        }

        protected override bool CanExecuteCommand()
        {
            if (this.KrlRobotExecutor == null)
            {
                return false;
            }

            var programsSelection = this.SelectionManager.GetSelection<IManagedProgram>();
                        
            int numberOfSelectedFiles = programsSelection.Length;
            int numberOfSelectedDirectories = this.SelectionManager.GetSelection<IManagedDirectory>().Length;

            if (numberOfSelectedFiles != 1 || numberOfSelectedDirectories != 0)
            {
                return false;
            }

            var selectedProgram = programsSelection[0];

            // Executors are compared by reference, so a program managed by another executor keeps
            // the command disabled.
            if (selectedProgram.Manager.KrlExecutor != this.KrlRobotExecutor)
            {
                return false;
            }

            if (selectedProgram.ProgramType == ProgramType.SubmitProgram)
            {
                return CanDeselectSubmit(selectedProgram);
            }
            else
            {
                return CanDeselectProgram(selectedProgram);
            }
        }

        protected override void ExecuteCommand()
        {
            // Relies on the single-program selection that CanExecuteCommand requires.
            var selectedProgram = this.SelectionManager.GetSelected<IManagedProgram>();

            ISimulationConfiguration simConfig = selectedProgram.Manager.KrlExecutor.Configuration;
            if (simConfig == null)
            {
                return;
            }
                                
            if (selectedProgram.ProgramType == ProgramType.SubmitProgram)
            {
                simConfig.RemoveStartSubmit(selectedProgram.Name);
            }
            else
            {
                // Only the main program module is cleared; the start submits are left unchanged.
                selectedProgram.Manager.KrlExecutor.Configuration.ProgramModuleName = string.Empty;
            }

            // The selection is cleared and set again so that it holds this program alone after the
            // configuration change.
            this.SelectionManager.Clear();
            this.SelectionManager.SetSelection(selectedProgram, false);
        }

        private static bool CanDeselectProgram(IManagedProgram program)
        {
            ISimulationConfiguration simConfig = program.Manager.KrlExecutor.Configuration;
            if (simConfig == null)
            {
                return false;
            }

            // The comparison ignores case using the invariant culture, so a configured "MAIN"
            // matches a program named "main".
            return (simConfig.ProgramModuleName.Equals(program.Name, StringComparison.InvariantCultureIgnoreCase));
        }

        private static bool CanDeselectSubmit(IManagedProgram program)
        {
            ISimulationConfiguration simConfig = program.Manager.KrlExecutor.Configuration;
            if (simConfig == null)
            {
                return false;
            }

            return simConfig.StartSubmits.Any(s => s.SubmitModuleName.Equals(program.Name, StringComparison.InvariantCultureIgnoreCase));
        }
    }
}
