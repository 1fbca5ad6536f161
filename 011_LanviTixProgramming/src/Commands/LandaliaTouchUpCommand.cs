/*
 * Overwrites a taught position with the robot controller's current pose, on the two paths
 * TeachContextCommand exposes through the overrides below: position statements of the program
 * model, and KRL code in an editor. On the statement path the selected frame decides between
 * help-point, custom-point and plain touch-up. On the KRL path the new value is read from the
 * controller and trimmed to the components the old position already sets. It is then written back
 * through the editor's refactoring manager; a frame-data variable may steer the conversion or be
 * overwritten.
 */
using System;
using System.ComponentModel.Composition;
using LanviTix.Programming.Icons;
using LanviTix.Programming.Properties;
using LanviTix.ProgrammingCore;
using LanviTix.ProgrammingCore.Conversion;
using LanviTix.ProgrammingCore.Programs;
using BelneVel.Editors.Common;
using BelneVel.Krl2;
using BelneVel.Krl2.DataModel;
using LanviTix.Programming.TechnologyCore.Commands;
using TelveVo.Create3D;
using TelveVo.UX.Shared;
using KrlSyntax = BelneVel.Krl2.DataModel;

namespace LanviTix.Programming.Commands
{
    [Export(typeof(IActionItem))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class LandaliaTouchUpCommand : TeachContextCommand
    {
        [ImportingConstructor]
        public LandaliaTouchUpCommand(IProgrammingContext programmingContext, ISimulationControl simulationControl,
            IRenderService renderService, ISelectionManager selectionManager) : base(programmingContext, selectionManager,
                simulationControl, renderService, "LandaliaTouchUpCommand",
                Resources.TouchUpPointDisplayName, IconNames.TouchUpIcon)
        {
        }

        /// <inheritdoc />
        public override IProgrammingActionItem CreateForContext(IProgrammingContext programmingContext)
        {
            // Builds a separate instance bound to another programming context while reusing this
            // instance's shared services.
            return new LandaliaTouchUpCommand(programmingContext, SimulationControl, RenderService, SelectionManager);
        }

        /// <inheritdoc />
        protected override bool CanExecuteOnStatement()
        {
            // A read-only active program blocks touch-up; a missing program manager does not.
            if (ProgrammingContext.ActiveProgramManager is { IsReadOnly: true })
                return false;

            var selectedStatement = GetActiveStatement<ILanviTixPositionStatement>();
            if (selectedStatement == null)
                return false;
            // A selected help-point frame switches the check to help-point touch-up, matching the
            // branch ExecuteOnStatement takes.
            if (GetSelectedPositionFrame()?.IsHelpPoint() == true)
                return selectedStatement.CanTouchUpHelpPoint();

            return selectedStatement.CanTouchUp();
        }

        /// <inheritdoc />
        protected override void ExecuteOnStatement()
        {
            ILanviTixPositionStatement selectedStatement = GetActiveStatement<ILanviTixPositionStatement>();
            if (selectedStatement == null)
                return;

            var selectedFrame = GetSelectedPositionFrame();
            // Help points take precedence over custom points; with neither selected, the
            // statement's own touch-up runs.
            if (selectedFrame?.IsHelpPoint() == true)
                selectedStatement.TouchUpHelpPoint();
            else if (selectedFrame?.IsCustomPoint() == true)
                selectedStatement.TouchUp(selectedFrame);
            else
                selectedStatement.TouchUp();
        }

        /// <inheritdoc />
        protected override bool CanExecuteOnKrl()
        {
            // Requires an editor synchronized with the KRL module, writable code and a selected
            // statement that carries a position.
            return KrlTeachContext.IsSynchronizedWithKrlModule
                   && !KrlTeachContext.IsKrlReadOnly
                   && KrlTeachContext.GetSelectedPositionRelatedStatement() != null;
        }

        /// <inheritdoc />
        protected override void ExecuteOnKrl()
        {
            var currentPosition = KrlTeachContext.GetSelectedPosition();
            if (currentPosition == null)
                return;

            var krlEditor = KrlTeachContext.ActiveEditor.EditorEnvironment;
            var manager = KrlTeachContext.GetRefactoringManager();
            var selectedStatement = KrlTeachContext.GetSelectedPositionRelatedStatement();
            var framesVar = KrlTeachContext.GetSelectedPositionRelatedFrameDataStatement();
            // There are three cases: no frame-data statement, one whose identifier starts with
            // "FS" (case-insensitive), and any other. Joint positions are built the same way in
            // all three. Only Cartesian ones use the FS frame data. Only the last case also
            // rewrites the frame-data constant with the controller's current frame data.
            if (framesVar == null)
            {
                KrlSyntax.IKrlStruct newPosition = currentPosition is KrlSyntax.IKrlAxis currentJointPosition
                    ? GetNewJointsPosition(currentJointPosition)
                    : GetNewCartesianPosition((KrlSyntax.IKrlFrame)currentPosition);
            
                KrlTeachContextPositionHandling.ReplacePositionInPositionRelatedStatement(krlEditor, manager,
                    selectedStatement, newPosition);
            }
            else
            {
                if (framesVar.Identifier.Name.StartsWith("FS", StringComparison.InvariantCultureIgnoreCase))
                {
                    var frameData = framesVar.GetStructDataValue<KrlSyntax.IKrlFDat>().ToFrameData();
                    KrlSyntax.IKrlStruct newPosition = currentPosition is KrlSyntax.IKrlAxis currentJointPosition
                        ? GetNewJointsPosition(currentJointPosition)
                        : GetNewCartesianPosition((KrlSyntax.IKrlFrame)currentPosition, frameData);
            
                    KrlTeachContextPositionHandling.ReplacePositionInPositionRelatedStatement(krlEditor, manager,
                        selectedStatement, newPosition);
                }
                else
                {
                    KrlSyntax.IKrlStruct newPosition =
                        currentPosition is KrlSyntax.IKrlAxis currentJointPosition
                            ? GetNewJointsPosition(currentJointPosition)
                            : GetNewCartesianPosition((KrlSyntax.IKrlFrame)currentPosition);
                    // The frame-data declaration is replaced before the position in the statement.
                    KrlSyntax.IKrlFDat globalWorkspaceFD = ProgrammingContext.ActiveComponent.GetRobotController().ToFrameData().ToKrlModelFrameData();
                    KrlTeachContextPositionHandling.Replace(krlEditor, framesVar.Constant, globalWorkspaceFD.ToString(), manager);

                    KrlTeachContextPositionHandling.ReplacePositionInPositionRelatedStatement(krlEditor, manager,
                        selectedStatement, newPosition);
                }
            }
        }

        /// <summary>
        /// Takes the controller pose rounded to 8 decimals and copies only the components the old
        /// position both defines and holds a value for, so the new position keeps the old one's
        /// shape. For example, an old frame with only X, Y and Z set yields a new position with
        /// just those three, taken from the controller.
        /// </summary>
        private KrlSyntax.IKrlE6Pos GetNewCartesianPosition(KrlSyntax.IKrlFrame currentPosition)
        {
            KrlSyntax.IKrlE6Pos newPos = ProgrammingContext.ActiveComponent.GetRobotController().ToKrlModelPos(true).Round(8);
            var roundedPos = new KrlSyntax.KrlE6Pos();

            foreach (var posComponent in newPos)
            {
                if (currentPosition.DefinesComponent(posComponent.Key)
                    && currentPosition[posComponent.Key] != null)
                {
                    roundedPos[posComponent.Key] = posComponent.Value;
                }
            }

            return roundedPos;
        }

        /// <summary>
        /// Same filtering as the overload above, but the controller pose is expressed through the
        /// given frame data.
        /// </summary>
        private KrlSyntax.IKrlE6Pos GetNewCartesianPosition(KrlSyntax.IKrlFrame currentPosition,
            FrameData frameData)
        {
            KrlSyntax.IKrlE6Pos newPos = ProgrammingContext.ActiveComponent.GetRobotController().ToKrlModelPos(frameData, true).Round(8);
            var roundedPos = new KrlSyntax.KrlE6Pos();

            foreach (var posComponent in newPos)
            {
                if (currentPosition.DefinesComponent(posComponent.Key)
                    && currentPosition[posComponent.Key] != null)
                {
                    roundedPos[posComponent.Key] = posComponent.Value;
                }
            }

            return roundedPos;
        }

        /// <summary>
        /// Same component filtering for axes; unlike the Cartesian case, no rounding is applied
        /// here.
        /// </summary>
        private KrlSyntax.IKrlE6Axis GetNewJointsPosition(KrlSyntax.IKrlAxis currentPosition)
        {
            var newJoints = ProgrammingContext.ActiveComponent.GetRobotController().ToKrlModelJoints(true);
            var roundedJoints = new KrlSyntax.KrlE6Axis();

            foreach (var axis in newJoints)
            {
                if (currentPosition.DefinesComponent(axis.Key)
                    && currentPosition[axis.Key] != null)
                {
                    roundedJoints[axis.Key] = axis.Value;
                }
            }

            return roundedJoints;
        }
    }
}
