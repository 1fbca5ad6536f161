/*
 * Lets the user activate one selected program, but only when it belongs to the program manager of
 * the context's active KRL executor and is not already active. The base class calls
 * EvaluateCanExecute whenever the selection or the active executor changes, so this check is run
 * again on each such change. CreateForContext builds a copy bound to another programming context
 * that shares the same selection manager. Executing simply activates the selected program.
 */
using System.ComponentModel.Composition;
using LanviTix.ProgrammingCore;
using LanviTix.ProgrammingCore.Programs;
using LanviTix.Programming.Icons;
using LanviTix.Programming.Properties;
using TelveVo.Create3D;

namespace LanviTix.Programming.Commands
{
    /// <summary>
    /// Command to open KRL program.
    /// </summary>
    [Export(typeof(TelveVo.UX.Shared.IActionItem)), PartCreationPolicy(CreationPolicy.Shared)]
    public class OpenProgramCommand : ProgramCommandBase
    {
        /// <summary>
        /// Initializes a new instance of the OpenProgramCommand class.
        /// </summary>
        /// <param name="selectionManager">Selection manager.</param>
        /// <param name="programmingEnvironment">The IProgrammingEnvironment instance.</param>
        [ImportingConstructor]
        public OpenProgramCommand(ISelectionManager selectionManager, IProgrammingEnvironment programmingEnvironment)
            : this(selectionManager, (IProgrammingContext)programmingEnvironment)
        {
        }

        /// <summary>
        /// Initializes a new instance of the OpenProgramCommand class.
        /// </summary>
        /// <param name="selectionManager">Selection manager.</param>
        /// <param name="programmingContext">The IProgrammingContext instance.</param>
        public OpenProgramCommand(ISelectionManager selectionManager, IProgrammingContext programmingContext)
            : base(selectionManager, programmingContext, "OpenProgramCommand", Resources.OpenProgramCommand, Resources.OpenProgramCommandToolTip, IconNames.OpenProgramIcon)
        {
        }

        /// <inheritdoc />
        public override IProgrammingActionItem CreateForContext(IProgrammingContext programmingContext)
        {
            // The copy reuses this instance's selection manager, while its base constructor
            // subscribes to the executor change event of the new context.
            return new OpenProgramCommand(this.SelectionManager, programmingContext);
        }

        /// <inheritdoc/>
        protected override void OnDispose()
        {
        }

        /// <inheritdoc/>
        protected override bool CanExecuteCommand()
        {
            // KrlRobotExecutor can be null when the context has no active executor, and then there
            // is nothing to match the program's manager against.
            if (KrlRobotExecutor == null)
            {
                return false;
            }

            var programSelection = SelectionManager.GetSelection<IManagedProgram>();
            int programsCount = programSelection.Length;
            int directoriesCount = SelectionManager.GetSelection<IManagedDirectory>().Length;

            // Exactly one program and no directories are required; for example, one program plus
            // one folder gives counts 1 and 1 and disables the command.
            if (programsCount != 1 || directoriesCount != 0)
            {
                return false;
            }

            // Activating a program that is already active would do nothing, so the command stays
            // disabled.
            if (programSelection[0].IsActive)
            {
                return false;
            }

            // The program's manager must use the context's active executor, so a program from
            // another executor's tree cannot be opened from this context.
            return programSelection[0].Manager.KrlExecutor == KrlRobotExecutor;
        }

        /// <inheritdoc/>
        protected override void ExecuteCommand()
        {
            // Execution relies on the preceding CanExecuteCommand check, which allowed exactly one
            // selected program and no directories.
            var validSelectedProgram = SelectionManager.GetSelected<IManagedProgram>();

            validSelectedProgram.Activate();
        }
    }
}
