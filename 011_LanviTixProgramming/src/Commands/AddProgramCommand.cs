/*
 * Ribbon command that creates a program in the single selected directory, makes it the only
 * selection, and publishes a rename request for it. The shared instance created by MEF binds to
 * the programming environment. CreateForContext builds copies for another context that reuse the
 * same selection manager and event aggregator. The default name is unique across every program
 * known to the directory's manager, not only within the selected directory.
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
    public class AddProgramCommand : ProgramCommandBase
    {
        [ImportingConstructor]
        public AddProgramCommand(ISelectionManager selectionManager, IProgrammingEnvironment programmingEnvironment, IEventAggregator eventAggregator)
            : this(selectionManager, (IProgrammingContext)programmingEnvironment, eventAggregator)
        {
        }

        public AddProgramCommand(ISelectionManager selectionManager, IProgrammingContext programmingContext, IEventAggregator eventAggregator)
            : base(selectionManager, programmingContext, "AddProgramCommand", Resources.AddProgramCommand, Resources.AddProgramCommandToolTip, IconNames.AddProgramIcon)
        {
            EventAggregator = eventAggregator;
        }

        public IEventAggregator EventAggregator { get; }

        public override IProgrammingActionItem CreateForContext(IProgrammingContext programmingContext)
        {
            return new AddProgramCommand(base.SelectionManager, programmingContext, EventAggregator);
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
        /// Assumes CanExecuteCommand held. The selection is cleared first so the new program ends
        /// up as the only selected item before the rename request goes out.
        /// </summary>
        protected override void ExecuteCommand()
        {
            IManagedDirectory singleSelectedDirectory = GetSingleSelectedDirectory();
            string programName = GetProgramName(singleSelectedDirectory.Manager);
            IManagedProgram managedProgram = singleSelectedDirectory.CreateProgram(programName);
            base.SelectionManager.Clear();
            base.SelectionManager.SetSelection(managedProgram, false);
            EventAggregator.Publish(new ProgramRenameRequestMessage(managedProgram));
        }

        /// <summary>
        /// Names are compared case-insensitively with the invariant culture. The counter is
        /// formatted with at least two digits: if base+"01" and base+"02" are taken, the result is
        /// base+"03"; from 100 on, three digits appear.
        /// </summary>
        private static string GetProgramName(IProgramManager programManager)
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
            string name = $"{Resources.NewProgramName}{number:00}";
            while (takenNames.Contains(name))
            {
                number++;
                name = $"{Resources.NewProgramName}{number:00}";
            }
            return name;
        }
    }
}
