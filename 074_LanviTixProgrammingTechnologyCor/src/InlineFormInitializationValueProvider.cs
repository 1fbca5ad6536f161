/*
 * Supplies the starting frame, tool and base names, current point and auxiliary help point for an
 * inline form, in one of two modes fixed at construction: for an existing technology statement or
 * for a KRL creation context. Each factory fills only the fields of its mode, and every public
 * method branches on whether `statement` is set. Frame data comes from the enclosing path
 * statement, the enclosing spline block's assignments, or the robot controller. The help point is
 * a pose midway between the previous motion position and the controller's current joints, pushed
 * sideways, or an offset from the current frame when no previous position is known.
 */
using LanviTix.ProgrammingCore;
using LanviTix.ProgrammingCore.Conversion;
using LanviTix.ProgrammingCore.Statements;
using LanviTix.Programming.Statements.Commands.Krl;
using LanviTix.Programming.TechnologyCore.Statements;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.DataModel;
using BelneVel.Krl2.Interfaces;
using TelveVo.Create3D;

namespace LanviTix.Programming.TechnologyCore
{
    /// <summary>
    ///     Provides the initialization values for <see cref="InlineFormStatementCreationContext" />
    /// </summary>
    public class InlineFormInitializationValueProvider : IInlineFormInitializationValueProvider
    {
        /// <summary>
        /// Set only by the statement constructor; its non-null value is what every method tests to
        /// choose statement mode over context mode.
        /// </summary>
        private readonly ITechnologyStatement statement;
        /// <summary>
        /// Context-mode fields; they stay null when the provider was built for a statement.
        /// </summary>
        private readonly IKrlStatementCreationContext context;
        private readonly IRobotController robotController;
        /// <summary>
        /// Nearest enclosing path statement of `statement`, or null when it has none; when set, its
        /// frame data overrides the controller's.
        /// </summary>
        private readonly ILanviTixPathStatement parentPath;
        private readonly IKrlSplineBlock parentSplineBlock;

        private InlineFormInitializationValueProvider(IKrlStatementCreationContext context)
        {
            this.context = context;
            robotController = context.RobotController;
            // Null when nothing is selected or the selection is not inside a spline block;
            // `GetCurrentFrameData` then falls back to the controller.
            parentSplineBlock = context.SelectedStatement?.GetParentNode<IKrlSplineBlock>();
        }

        private InlineFormInitializationValueProvider(ITechnologyStatement statement)
        {
            this.statement = statement;
            robotController = statement.GetRobotController();
            // Statement-mode fields; `context` and `parentSplineBlock` stay null here.
            parentPath = StatementWalker.GetParent<ILanviTixPathStatement>(statement);
        }

        /// <inheritdoc />
        public FrameData GetCurrentFrameData()
        {
            if (statement != null)
            {
                // In statement mode the spline block is never consulted, even if the statement
                // sits inside one.
                return parentPath == null ? robotController.ToFrameData() : parentPath.ToFrameData();
            }

            if (parentSplineBlock != null)
            {
                // Frame data is read from the block's assignments, resolved against the module
                // variables; a null result means the assignments give no frame.
                var splineFrameData = parentSplineBlock.Assignments.GetFrameDataFromSplineAssignments(context.ModuleVariables);
                if (splineFrameData == null)
                {
                    // Spline assignments that yield no frame fall back to World, not to the
                    // controller's frame.
                    return FrameData.World;
                }

                return splineFrameData.Value;
            }

            return robotController.ToFrameData();
        }

        /// <inheritdoc />
        public string GetToolName(FrameData frameData)
        {
            return frameData.ToToolName(robotController);
        }

        /// <inheritdoc />
        public string GetBaseName(FrameData frameData)
        {
            return frameData.ToBaseName(robotController);
        }

        /// <inheritdoc />
        public IKrlE6Pos GetCurrentPoint()
        {
            if (statement != null)
            {
                // Statement mode takes the path's frame or the controller's own default, without
                // going through `GetCurrentFrameData`.
                return parentPath != null
                           ? robotController.ToKrlModelPos(parentPath.ToFrameData(), true)
                           : robotController.ToKrlModelPos(true);
            }

            // Context mode expresses the position in whatever frame `GetCurrentFrameData` chose,
            // including the spline or World fallback.
            return robotController.ToKrlModelPos(GetCurrentFrameData(), true);
        }

        /// <inheritdoc />
        public IKrlE6Pos GetCurrentHelpPoint()
        {
            // The previous position is read first, then the frame, so the help point is expressed
            // in the same frame as `GetCurrentPoint` uses.
            return CalculateHelpPoint(
                GetPreviousPositionJointValues(),
                robotController,
                GetCurrentFrameData());
        }

        /// <summary>
        ///     Creates an initialization values provider for a given robot technology statement
        /// </summary>
        /// <param name="statement">The robot technology statement</param>
        /// <returns>An initialization values provider</returns>
        public static IInlineFormInitializationValueProvider ForStatement(ITechnologyStatement statement)
        {
            return new InlineFormInitializationValueProvider(statement);
        }

        /// <summary>
        ///     Creates an initialization values provider for a given <see cref="IKrlStatementCreationContext" />
        /// </summary>
        /// <param name="context">The KRL statement creation context</param>
        /// <returns>An initialization values provider</returns>
        public static InlineFormInitializationValueProvider ForKrlCreationContext(IKrlStatementCreationContext context)
        {
            return new InlineFormInitializationValueProvider(context);
        }

        /// <summary>
        /// A null `previousJointValues` selects the offset branch; otherwise the result is the
        /// sideways-shifted midpoint, converted into `frameData`.
        /// </summary>
        private static IKrlE6Pos CalculateHelpPoint(JointValues previousJointValues, IRobotController robotController, FrameData frameData)
        {
            IKrlE6Pos helpPoint;
            if (previousJointValues == null)
            {
                using (var motionTarget = robotController.CreateTarget())
                {
                    motionTarget.Fill(frameData);
                    var m = motionTarget.TargetMatrix;
                    // Shifts the current pose by -300 along its own X and Y axes (relative
                    // translation), leaving Z and orientation unchanged.
                    m.TranslateRelative(-300, -300, 0);
                    motionTarget.TargetMatrix = m;
                    // The target is disposed on leaving the `using`, so the position is converted
                    // inside it.
                    helpPoint = motionTarget.ToKrlModelPos(true);
                }
            }
            else
            {
                JointValues middleJointValues;
                using (var worldMotionTarget = robotController.CreateTarget())
                {
                    // Both poses are read in World so their matrices are comparable, whatever
                    // frame the caller uses.
                    worldMotionTarget.Fill(FrameData.World);
                    worldMotionTarget.Fill(previousJointValues);
                    var prevMatrix = worldMotionTarget.TargetMatrix;
                    // The same target is refilled with the controller's current joints;
                    // `prevMatrix` was read before this and is not affected by the refill.
                    worldMotionTarget.Fill(robotController.ToJointValues());
                    var actMatrix = worldMotionTarget.TargetMatrix;
                    var middleMatrix = new Matrix();
                    middleMatrix.SetP((prevMatrix.GetP() + actMatrix.GetP()) / 2);
                    var prevQuaternion = prevMatrix.GetQuaternion();
                    var actQuaternion = actMatrix.GetQuaternion();
                    // Orientation is the component-wise mean of the two quaternions, with no
                    // further normalisation in this code.
                    middleMatrix.SetQuaternion(new Vector3(
                            (prevQuaternion.X + actQuaternion.X) / 2,
                            (prevQuaternion.Y + actQuaternion.Y) / 2,
                            (prevQuaternion.Z + actQuaternion.Z) / 2,
                            (prevQuaternion.W + actQuaternion.W) / 2));
                    // The offset direction is perpendicular to both the mid pose's N axis and the
                    // chord from previous to current position.
                    var additionalOffset = Vector3.Cross(middleMatrix.GetN(), actMatrix.GetP() - prevMatrix.GetP());
                    additionalOffset.Normalize();
                    // Moves the midpoint sideways by half the chord length. Example with N =
                    // (0,0,1), prev at (0,0,0), current at (200,0,0): midpoint (100,0,0),
                    // direction (0,1,0), result (100,100,0), so the three points lie on a half
                    // circle of radius 100 around (100,0,0).
                    middleMatrix.SetP(middleMatrix.GetP() + (actMatrix.GetP() - prevMatrix.GetP()).Length / 2 * additionalOffset);
                    worldMotionTarget.TargetMatrix = middleMatrix;
                    // The midpoint pose is turned back into joints so it can be re-expressed in
                    // the caller's frame below.
                    middleJointValues = worldMotionTarget.ToJointValues();
                }

                using (var localMotionTarget = robotController.CreateTarget())
                {
                    // Frame first, then joints: the joints fix the physical pose and the frame
                    // decides the tool/base the KRL position is written in.
                    localMotionTarget.Fill(frameData);
                    localMotionTarget.Fill(middleJointValues);
                    helpPoint = localMotionTarget.ToKrlModelPos(true);
                }
            }

            return helpPoint;
        }

        private JointValues GetPreviousPositionJointValues()
        {
            if (statement != null)
            {
                return GetPreviousPositionJointValuesFromStatement();
            }

            return GetPreviousPositionJointValuesFromContext();
        }

        private JointValues GetPreviousPositionJointValuesFromStatement()
        {
            // Only position statements have a previous motion position; for other statements, or
            // when none exists, null sends `CalculateHelpPoint` into its offset branch.
            var position = (statement as ILanviTixPositionStatement)?.GetPreviousMotionPosition();
            if (position == null)
            {
                return null;
            }

            using (var target = robotController.CreateTarget())
            {
                // The stored position is converted to joints so it can be combined with the
                // controller's current joints in World.
                target.Fill(position);
                return target.ToJointValues();
            }
        }

        private JointValues GetPreviousPositionJointValuesFromContext()
        {
            return null;
        }
    }
}
