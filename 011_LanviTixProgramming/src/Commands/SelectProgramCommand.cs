/*
 * Provides a Teach-context action that makes the single selected program the simulation's start. A
 * program of type Sub becomes a start submit, and any other type becomes the main program module.
 * Availability is recomputed on each selection change and requires exactly one program, no
 * directories, an existing simulation configuration, a KRL source file, and a program that is not
 * already the current choice. After execution, the selection is cleared and set again to the same
 * program.
 */
using System;
using System.ComponentModel.Composition;
using System.Linq;
using TelveVo.Create3D;
using TelveVo.UX.Shared;
using LanviTix.Programming.Icons;
using LanviTix.Programming.Properties;
using LanviTix.ProgrammingCore.Programs;

namespace LanviTix.Programming.Commands
{
    [Export(typeof(IActionItem))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class SelectProgramCommand : ActionItem
    {
        private readonly ISelectionManager selectionManager;

        [ImportingConstructor]
        public SelectProgramCommand([Import] ISelectionManager selectionManager)
            : base(nameof(SelectProgramCommand), Resources.SelectProgramCommand, IconNames.SelectProgramIcon, executeAction: null, "ButtonTool", true, true)
        {
            this.selectionManager = selectionManager;
            canExecute = CanExecuteCommand;
            executeAction = ExecuteCommand;

            ToolTipVisibility = System.Windows.Visibility.Visible;
            ToolTipHeader = Resources.SelectProgramCommand;
            ToolTipContent = Resources.SelectProgramCommandToolTip;
            ToolTipHeaderSeparatorVisibility = System.Windows.Visibility.Collapsed;
            ToolTipFooterSeparatorVisibility = System.Windows.Visibility.Collapsed;
            ContextFilter = "Teach";

            selectionManager.SelectionChanged += OnSelectionChanged;
        }

        /// <summary>
        /// Names are compared case-insensitively: with ProgramModuleName "MAIN" a program named
        /// "Main" already counts as selected and returns false.
        /// </summary>
        private static bool CanSelectProgram(IManagedProgram program)
        {
            if (program.Manager.SimulationConfiguration == null)
            {
                return false;
            }

            return program.KrlSourceFile != null && !program.Manager.SimulationConfiguration.ProgramModuleName.Equals(program.Name, StringComparison.InvariantCultureIgnoreCase);
        }

        /// <summary>
        /// Not selectable when any existing start submit has the same name, ignoring case.
        /// </summary>
        private static bool CanSelectSubmit(IManagedProgram program)
        {
            if (program.Manager.SimulationConfiguration == null)
            {
                return false;
            }

            return program.KrlSourceFile != null && program.Manager.SimulationConfiguration.StartSubmits.Any(s => s.SubmitModuleName.Equals(program.Name, StringComparison.InvariantCultureIgnoreCase)) == false;
        }

        private void OnSelectionChanged(object sender, EventArgs e)
        {
            EvaluateCanExecute();
        }

        /// <summary>
        /// Example: one program together with one directory, or two programs, disables the action
        /// before any program is inspected.
        /// </summary>
        private bool CanExecuteCommand()
        {
            IManagedProgram[] selectedPrograms = selectionManager.GetSelection<IManagedProgram>();
            int programCount = selectedPrograms.Length;
            int directoryCount = selectionManager.GetSelection<IManagedDirectory>().Length;
            if (programCount != 1 || directoryCount != 0)
            {
                return false;
            }

            IManagedProgram selectedProgram = selectedPrograms[0];
            // Programs of type Sub are checked against the start submits; all other types are
            // checked against the main module name.
            if (selectedProgram.ProgramType == ProgramType.Sub)
            {
                return CanSelectSubmit(selectedProgram);
            }

            return CanSelectProgram(selectedProgram);
        }

        private void ExecuteCommand()
        {
            // Relies on the selection still matching CanExecuteCommand, which required exactly one
            // program.
            IManagedProgram selectedProgram = selectionManager.GetSelected<IManagedProgram>();
            if (selectedProgram.ProgramType == ProgramType.Sub)
            {
                selectedProgram.Manager.SimulationConfiguration.SetStartSubmit(selectedProgram.Name);
            }
            else
            {
                selectedProgram.Manager.SimulationConfiguration.ProgramModuleName = selectedProgram.Name;
            }

            // Selection is cleared first so that only the configured program remains selected.
            selectionManager.Clear();
            selectionManager.SetSelection(selectedProgram, false);
        }
    }
}
