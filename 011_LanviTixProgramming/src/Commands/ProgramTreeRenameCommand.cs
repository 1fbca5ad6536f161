/*
 * Asks for one selected program or directory to be renamed by publishing a request message on the
 * event aggregator; it is the subscribers to that message that do the renaming. The command is
 * enabled only when there is an active executor and a single writable item whose manager uses that
 * executor. CreateForContext passes the same selection manager and aggregator to the copy. The
 * base class calls EvaluateCanExecute again on each selection or executor change.
 */
using Caliburn.Micro;
using System.ComponentModel.Composition;
using LanviTix.ProgrammingCore;
using LanviTix.ProgrammingCore.Programs;
using LanviTix.Programming.Icons;
using LanviTix.Programming.Messages;
using LanviTix.Programming.Properties;
using TelveVo.Create3D;
using TelveVo.UX.Shared;

namespace LanviTix.Programming.Commands
{
    /// <summary>
    /// Command to show rename program view.
    /// </summary>
    [Export(typeof(TelveVo.UX.Shared.IActionItem)), PartCreationPolicy(CreationPolicy.Shared)]
    public class ProgramTreeRenameCommand : ProgramCommandBase
    {
        /// <summary>
        /// Initializes a new instance of the ProgramTreeRenameCommand class.
        /// </summary>
        /// <param name="selectionManager">Selection manager.</param>
        /// <param name="programmingEnvironment">The IProgrammingEnvironment instance.</param>
        /// <param name="eventAggregator">Main application event aggregator.</param>
        [ImportingConstructor]
        public ProgramTreeRenameCommand(ISelectionManager selectionManager, IProgrammingEnvironment programmingEnvironment, IEventAggregator eventAggregator)
            : this(selectionManager, (IProgrammingContext)programmingEnvironment, eventAggregator)
        {
        }

        /// <summary>
        /// Initializes a new instance of the ProgramTreeRenameCommand class.
        /// </summary>
        /// <param name="selectionManager">Selection manager.</param>
        /// <param name="programmingContext">The IProgrammingContext instance.</param>
        /// <param name="eventAggregator">Main application event aggregator.</param>
        public ProgramTreeRenameCommand(ISelectionManager selectionManager, IProgrammingContext programmingContext, IEventAggregator eventAggregator)
            : base(selectionManager, programmingContext, nameof(ProgramTreeRenameCommand), Resources.ProgramTreeRenameCommand, Resources.ProgramTreeRenameCommandToolTip, IconNames.ProgramTreeRenameIcon)
        {
            // The aggregator is kept in a property so that CreateForContext can hand the same
            // instance to each copy.
            EventAggregator = eventAggregator;
        }

        /// <summary>
        /// Gets the main application event aggregator.
        /// </summary>
        public IEventAggregator EventAggregator { get; }

        /// <inheritdoc />
        public override IProgrammingActionItem CreateForContext(IProgrammingContext programmingContext)
        {
            // The copy differs only in its programming context and the executor change
            // subscription that comes with it.
            return new ProgramTreeRenameCommand(this.SelectionManager, programmingContext, this.EventAggregator);
        }

        /// <inheritdoc/>
        protected override void OnDispose()
        {
        }

        /// <inheritdoc/>
        protected override bool CanExecuteCommand()
        {
            // A null executor disables both the directory branch and the program branch.
            if (KrlRobotExecutor == null)
            {
                return false;
            }

            // In the program branch below there is no system-program test, unlike the directory
            // branch, which also excludes system directories.
            var programs = SelectionManager.GetSelection<IManagedProgram>();
            var directories = SelectionManager.GetSelection<IManagedDirectory>();

            // Directory selected
            if (programs.Length == 0 && directories.Length == 1 && !directories[0].IsSystemDirectory && !directories[0].IsReadOnly)
            {
                // A single writable, non-system directory is renamable only if its manager's
                // executor is the context's active one.
                return directories[0].Manager.KrlExecutor == KrlRobotExecutor;
            }

            // Program selected
            return programs.Length == 1 && directories.Length == 0 && !programs[0].IsReadOnly && programs[0].Manager.KrlExecutor == KrlRobotExecutor;
        }

        /// <inheritdoc/>
        protected override void ExecuteCommand()
        {
            // A selected program is checked first; when one is found, its rename request is
            // published and the method returns without looking for a directory.
            var selectedProgram = SelectionManager.GetSelected<IManagedProgram>();
            if (selectedProgram != null)
            {
                this.EventAggregator.Publish(new ProgramRenameRequestMessage(selectedProgram));
                return;
            }

            // A directory is checked only when no program was found, which matches the directory
            // branch of CanExecuteCommand.
            var selectedDirectory = SelectionManager.GetSelected<IManagedDirectory>();
            if (selectedDirectory != null)
            {
                // When neither a program nor a directory is found, no message is published.
                this.EventAggregator.Publish(new DirectoryRenameRequestMessage(selectedDirectory));
            }
        }
    }
}
