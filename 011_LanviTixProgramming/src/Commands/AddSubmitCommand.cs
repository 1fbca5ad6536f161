/*
 * Ribbon command that creates a submit program in the single selected directory, makes it the only
 * selection, and publishes the same program rename request that ordinary programs use. The shared
 * instance created by MEF binds to the programming environment. CreateForContext builds copies for
 * another context that reuse the same selection manager and event aggregator. The default name is
 * checked against every program of the directory's manager.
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
    public class AddSubmitCommand : ProgramCommandBase
    {
        [ImportingConstructor]
        public AddSubmitCommand(ISelectionManager selectionManager, IProgrammingEnvironment programmingEnvironment, IEventAggregator eventAggregator)
            : this(selectionManager, (IProgrammingContext)programmingEnvironment, eventAggregator)
        {
        }

        public AddSubmitCommand(ISelectionManager selectionManager, IProgrammingContext programmingContext, IEventAggregator eventAggregator)
            : base(selectionManager, programmingContext, "AddSubmitCommand", Resources.AddSubmitCommand, Resources.AddSubmitCommandToolTip, IconNames.AddSubmitIcon)
        {
            EventAggregator = eventAggregator;
        }

        public IEventAggregator EventAggregator { get; }

        public override IProgrammingActionItem CreateForContext(IProgrammingContext programmingContext)
        {
            return new AddSubmitCommand(base.SelectionManager, programmingContext, EventAggregator);
        }

        protected override void OnDispose()
        {
        }

        /// <summary>
        /// Enabled only with a robot executor, exactly one selected directory, and that directory's
        /// manager holding the same executor instance, compared by reference.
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
        /// Assumes CanExecuteCommand held. The selection is replaced by the new submit program
        /// before the rename request is published.
        /// </summary>
        protected override void ExecuteCommand()
        {
            IManagedDirectory singleSelectedDirectory = GetSingleSelectedDirectory();
            string submitName = GetSubmitName(singleSelectedDirectory.Manager);
            IManagedProgram managedProgram = singleSelectedDirectory.CreateSubmit(submitName);
            base.SelectionManager.Clear();
            base.SelectionManager.SetSelection(managedProgram, false);
            EventAggregator.Publish(new ProgramRenameRequestMessage(managedProgram));
        }

        /// <summary>
        /// Submit names share one pool with all programs of the manager, compared
        /// case-insensitively. The counter is formatted with at least two digits: if base+"01" is
        /// taken, base+"02" is returned; 100 and above give three digits.
        /// </summary>
        private static string GetSubmitName(IProgramManager programManager)
        {
            System.Collections.Generic.HashSet<string> takenNames = new System.Collections.Generic.HashSet<string>(StringComparer.InvariantCultureIgnoreCase);
            System.Collections.Generic.IEnumerable<IManagedProgram> allPrograms = programManager.GetAllPrograms();
            foreach (IManagedProgram item in allPrograms)
            {
                if (!takenNames.Contains(item.Name))
                {
                    takenNames.Add(item.Name);
                }
            }
            int number = 1;
            string name = $"{Resources.NewSubmitName}{number:00}";
            while (takenNames.Contains(name))
            {
                number++;
                name = $"{Resources.NewSubmitName}{number:00}";
            }
            return name;
        }
    }
}
