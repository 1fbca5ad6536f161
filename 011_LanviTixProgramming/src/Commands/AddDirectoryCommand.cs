/*
 * Ribbon command that creates a subdirectory inside the single selected program directory, makes
 * it the only selection, and publishes a rename request for it. The shared instance created by MEF
 * binds to the programming environment. CreateForContext builds copies bound to another context
 * that reuse the same selection manager and event aggregator. Enablement and execution run through
 * the CanExecuteCommand and ExecuteCommand overrides, and the new directory gets a default name
 * that does not clash with its sibling directories.
 */
using Caliburn.Micro;
using LanviTix.Programming.Icons;
using LanviTix.Programming.Messages;
using LanviTix.Programming.Properties;
using LanviTix.ProgrammingCore;
using LanviTix.ProgrammingCore.Programs;
using System;
using System.ComponentModel.Composition;
using TelveVo.Create3D;
using TelveVo.UX.Shared;

namespace LanviTix.Programming.Commands
{
    [Export(typeof(IActionItem))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class AddDirectoryCommand : ProgramCommandBase
    {
        [ImportingConstructor]
        public AddDirectoryCommand(ISelectionManager selectionManager, IProgrammingEnvironment programmingEnvironment, IEventAggregator eventAggregator)
            : this(selectionManager, (IProgrammingContext)programmingEnvironment, eventAggregator)
        {
        }

        public AddDirectoryCommand(ISelectionManager selectionManager, IProgrammingContext programmingContext, IEventAggregator eventAggregator)
            : base(selectionManager, programmingContext, "AddDirectoryCommand", Resources.AddDirectoryCommand, Resources.AddDirectoryCommandToolTip, IconNames.AddDirectoryIcon)
        {
            EventAggregator = eventAggregator;
        }

        public IEventAggregator EventAggregator { get; }

        public override IProgrammingActionItem CreateForContext(IProgrammingContext programmingContext)
        {
            return new AddDirectoryCommand(base.SelectionManager, programmingContext, EventAggregator);
        }

        protected override void OnDispose()
        {
        }

        /// <summary>
        /// Enabled only when a robot executor is present, exactly one directory is selected, and
        /// that directory's manager holds the same executor instance, compared by reference.
        /// </summary>
        protected override bool CanExecuteCommand()
        {
            if (KrlRobotExecutor == null)
            {
                return false;
            }
            IManagedDirectory singleSelectedDirectory = GetSingleSelectedDirectory();
            if (singleSelectedDirectory == null)
            {
                return false;
            }
            return singleSelectedDirectory.Manager.KrlExecutor == KrlRobotExecutor;
        }

        /// <summary>
        /// Assumes CanExecuteCommand held; a missing single selection would make CreateDirectory
        /// fail. Clearing before selecting leaves the new directory as the only selected item.
        /// </summary>
        protected override void ExecuteCommand()
        {
            IManagedDirectory singleSelectedDirectory = GetSingleSelectedDirectory();
            string directoryName = GetDirectoryName(singleSelectedDirectory);
            IManagedDirectory managedDirectory = singleSelectedDirectory.CreateDirectory(directoryName);
            base.SelectionManager.Clear();
            base.SelectionManager.SetSelection(managedDirectory, false);
            EventAggregator.Publish(new DirectoryRenameRequestMessage(managedDirectory));
        }

        /// <summary>
        /// Only the parent's direct subdirectories count as taken, compared case-insensitively with
        /// the invariant culture. The bare resource name is tried first, then the "(2)" form, "(3)"
        /// and so on: if the bare name and its "(2)" form are both taken, the result is the "(3)"
        /// form. A "(1)" suffix is never produced.
        /// </summary>
        private static string GetDirectoryName(IManagedDirectory parent)
        {
            System.Collections.Generic.HashSet<string> takenNames = new System.Collections.Generic.HashSet<string>(StringComparer.InvariantCultureIgnoreCase);
            foreach (IManagedDirectory directory in parent.Directories)
            {
                if (!takenNames.Contains(directory.Name))
                {
                    takenNames.Add(directory.Name);
                }
            }
            int number = 1;
            string name = Resources.NewDirectoryName ?? "";
            while (takenNames.Contains(name))
            {
                number++;
                name = $"{Resources.NewDirectoryName} ({number})";
            }
            return name;
        }
    }
}
