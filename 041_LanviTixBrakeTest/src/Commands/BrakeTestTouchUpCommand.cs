/*
 * Adds a point-to-point statement to the robot's BrakeTestStart program. The constructor resolves
 * the robot component, that program and four IoC services. On Execute the command switches to the
 * Teach context and makes the robot's controller, executor and program active. It then opens the
 * KRL view with the last statement selected, lets the inherited statement creation insert the new
 * statement, and posts an info message.
 */
using LanviTix.Programming.Editor;
using LanviTix.Programming.TechnologyCore.Commands;
using LanviTix.ProgrammingCore.Conversion;
using LanviTix.ProgrammingCore.Execution;
using LanviTix.ProgrammingCore.Programs;
using TelveVo.Create3D;
using System.Linq;
using Caliburn.Micro;
using System.Windows.Input;
using BelneVel.Editors.Krl;
using System;
using LanviTix.BrakeTest.Extensions;
using LanviTix.BrakeTest.Properties;
using System.Diagnostics.CodeAnalysis;

namespace LanviTix.BrakeTest.Commands
{
    public class BrakeTestTouchUpCommand : CreatePtpStatementCommand, ICommand
    {
        private readonly ISimEditorEnvironment editorManager;
        private readonly ISimComponent brakeTestRobot;
        private readonly IMessageService messageService;
        private readonly IManagedProgram brakeTestStartProgram;
        private readonly IRobotSelectionService robotSelectionService;
        private readonly IApplicationContext applicationContext;
        private readonly bool canExecute;

        [SuppressMessage("ReSharper", "AccessToDisposedClosure")]
        public BrakeTestTouchUpCommand(IRobot currentRobot)
        {
            // Any failure here, such as a null robot or no program named BrakeTestStart (First
            // throws), leaves the command disabled for its lifetime instead of throwing out of the
            // constructor.
            try
            {
                brakeTestRobot = currentRobot.Component;

                brakeTestStartProgram = brakeTestRobot.GetKrlExecutor().ActiveProgramManager
                                                      .GetAllPrograms()
                                                      .First(program => program.Name.Equals(BrakeTestConstants.BrakeTestStartProgramName));

                editorManager = IoC.Get<ISimEditorEnvironment>();
                robotSelectionService = IoC.Get<IRobotSelectionService>();
                applicationContext = IoC.Get<IApplicationContext>();
                messageService = IoC.Get<IMessageService>();

                canExecute = true;
            }
            catch (Exception)
            {
                canExecute = false;
            }
        }

        /// <summary>
        /// Disabled while the simulation is running, even when construction succeeded.
        /// </summary>
        public bool CanExecute(object parameter) => canExecute &&
                                                    SimulationControl.SimulationState != LanviTix.ProgrammingCore.SimulationState.Running;

        public void Execute(object parameter)
        {
            CreateAndInsertPtpStatementToBreakTestStartProgram();
            RaiseOnExecuted();
        }

        private void CreateAndInsertPtpStatementToBreakTestStartProgram()
        {
            // Runs the setup, the inherited insertion and the log message in that order; the setup
            // activates BrakeTestStart and its editor before the insertion.
            SetProgrammingEnvironmentEditor(brakeTestRobot, brakeTestStartProgram);

            CreateAndInsertKrlStatement();

            LogNewPointAdded();
        }

        private void SetProgrammingEnvironmentEditor(ISimComponent robot, IManagedProgram program)
        {
            // A null current context also differs from "Teach", so the context is switched in that
            // case too.
            if ("Teach" != applicationContext.Current?.Id)
            {
                applicationContext.SetContext("Teach");
            }

            robotSelectionService.SetActiveController(robot.GetRobotController());
            robotSelectionService.SetActiveExecutor(robot.GetKrlExecutor().OriginalExecutor);

            program.Activate();

            var settings = robot.GetKrlExecutor().Settings;

            settings.IsKrlViewActive = true;
            settings.IsDataViewActive = false;
            settings.IsExtendedProgramsViewActive = true;


            // Only when the editor for the program's source file is a KrlEditor is its last
            // statement selected and the editor registered with the teach context; otherwise this
            // step is skipped without notice.
            if ((editorManager.GetEditor(program.GetKrlModule().SourceFile.GetPath()) is KrlEditor krlEditor))
            {
                krlEditor.SelectLastKrlStatement();

                ProgrammingContext.KrlTeachContext.SetActiveEditor(krlEditor, program);
            }
        }

        private void LogNewPointAdded()
        {
            messageService.AppendMessage(Properties.Resources.SPTPPointAdded, MessageLevel.Info);
        }
    }
}
