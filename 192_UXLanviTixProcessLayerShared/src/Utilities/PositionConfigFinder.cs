/*
 * Tries a robot configuration on the positions of a sequence of position statements, and
 * optionally writes the result back into them. Both public entry points run
 * TryOrApplyConfigOnPositions, which takes the robot controller of the first statement and creates
 * one motion target from it. Every statement then goes through HandlePositionStatement, and each
 * of its position frames goes through HandlePositionFrame. For each frame, the target is filled
 * from the position and the resulting configuration name and status are read back; when applying,
 * the position is then refilled from the target. Only the first statement gets the requested
 * initial configuration.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Caliburn.Micro;
using LanviTix.ProgrammingCore;
using LanviTix.ProgrammingCore.Statements;
using UX.LanviTix.ProcessLayer.Shared.Properties;
using TelveVo.Create3D;

namespace UX.LanviTix.ProcessLayer.Shared.Utilities
{
    public class PositionConfigFinder : IPositionConfigFinder
    {
        /// <summary>
        /// Signature of the step that copies the motion target back into a position;
        /// HandlePositionFrame calls it with updateMatrix false.
        /// </summary>
        public delegate void FillPositionFromTargetDelegate(IMotionTarget motionTarget, IPositionStatement posStatement,
            IPositionFrame posFrame, bool updateMatrix = true);

        /// <summary>
        /// Signature of the step that loads a position into the motion target; the null options
        /// fall back to the defaults shown in FillTargetFromPosition.
        /// </summary>
        public delegate void FillTargetFromPositionDelegate(IMotionTarget motionTarget, IPositionStatement posStatement,
            IPositionFrame posFrame, Matrix? frameLocalPos = null, bool? useInternalJoints = null,
            bool? findBestConfiguration = null);

        /// <summary>
        /// Replaceable write-back step, called only when apply is true.
        /// </summary>
        public FillPositionFromTargetDelegate FillPositionFromTargetHandler { get; set; } = PositionFrameHelper.FillPositionFromTarget;

        /// <summary>
        /// Replaceable load step, called once for every frame handled.
        /// </summary>
        public FillTargetFromPositionDelegate FillTargetFromPositionHandler { get; set; } = FillTargetFromPosition;

        public void ApplyConfigOnPositions(IEnumerable<IPositionStatement> statements, string initialConfig)
        {
            int _;
            // The valid count is discarded; apply true makes every handled frame be written back.
            TryOrApplyConfigOnPositions(statements, initialConfig, out _, true);
        }

        public IEnumerable<Tuple<string, PositionStatus>> TryConfigOnPositions(IEnumerable<IPositionStatement> statements,
            string initialConfig, out int numberOfValidReturnConfigs)
        {
            // Same walk without write-back, so only the per-frame configuration names and statuses
            // are returned; the out count holds how many frames came out Valid.
            return TryOrApplyConfigOnPositions(statements, initialConfig, out numberOfValidReturnConfigs, false);
        }

        private static void FillTargetFromPosition(IMotionTarget motionTarget, IPositionStatement posStatement,
            IPositionFrame posFrame, Matrix? frameLocalPos = null, bool? useInternalJoints = null,
            bool? findBestConfiguration = null)
        {
            // Returns without change when the statement or the target's controller is missing, or
            // when the frame belongs to another controller; a null frame also returns, because its
            // null controller never equals the target's.
            if (posStatement == null || motionTarget?.RobotController == null || posFrame?.Controller != motionTarget.RobotController)
            {
                return;
            }

            SetMotionTargetToolBase(motionTarget, posStatement);
            motionTarget.ExternalTcp = posStatement.ExternalTcp;
            
            // The joint array starts from the target's own values, and the frame's values are laid
            // over it, so joints the frame lacks keep their current values.
            motionTarget.SetAllJointValues(GetAllJointValues(motionTarget, posFrame, useInternalJoints));

            SetConfigurationMode(motionTarget, posFrame, findBestConfiguration);

            motionTarget.JointTurnMode = JointTurnMode.ClosestJointValue;
            // frameLocalPos wins when given, otherwise the frame's transformation in its
            // reference, otherwise identity.
            motionTarget.TargetMatrix = frameLocalPos ?? posFrame?.TransformationInReference ?? Matrix.Identity;
        }

        /// <summary>
        /// Example: a target with 6 internal and 2 external joints, given a frame with 6 internal
        /// and 2 external values, gets indices 0 to 5 from the internal list and 6 and 7 from the
        /// external list.
        /// </summary>
        private static IEnumerable<double> GetAllJointValues(IMotionTarget motionTarget, IPositionFrame posFrame,
            bool? useInternalJoints)
        {
            // Note that the joint count of a IMotionTarget differs from the number
            // of joint values of a IPositionFrame. This is due to the fact that the position
            // frame holds the internal and external joint values.

            // get the initial joint values from the IMotionTarget:
            var allJointValues = motionTarget.GetAllJointValues();

            // first fill the internal joint values from the position frame
            GetInternalJointValues(posFrame, useInternalJoints, allJointValues);

            // next the external joint values
            GetExternalJointValues(motionTarget, posFrame, allJointValues);

            return allJointValues;
        }

        /// <summary>
        /// External values are placed starting at the target's InternalJointCount, not at the
        /// frame's internal count. Indices past the array end are skipped. When the frame or its
        /// external list is null, the loop bound is null, the comparison is false and nothing is
        /// copied.
        /// </summary>
        private static void GetExternalJointValues(IMotionTarget motionTarget, IPositionFrame posFrame,
            double[] allJointValues)
        {
            // now fill the external joint values from the position frame
            var extJointValues = posFrame?.ExternalJointValues;
            // as the internal joint values might be set from the position frame (externJointValues may be out of bounds)
            // the targets external joint index is different.
            for (var i = motionTarget.InternalJointCount; i < motionTarget.InternalJointCount + extJointValues?.Count; i++)
            {
                if (i < allJointValues.Length && extJointValues != null)
                {
                    allJointValues[i] = extJointValues[i - motionTarget.InternalJointCount];
                }
            }
        }

        /// <summary>
        /// A null useInternalJoints counts as true; only an explicit false leaves the target's
        /// internal values untouched. Frame values beyond the array length are ignored, and a null
        /// frame or list copies nothing because the loop test against null is false.
        /// </summary>
        private static void GetInternalJointValues(IPositionFrame posFrame, bool? useInternalJoints,
            double[] allJointValues)
        {
            var motionTargetIntJointValues = posFrame?.InternalJointValues;
            if (!useInternalJoints.HasValue || useInternalJoints.Value)
            {
                if (motionTargetIntJointValues?.Count != 0)
                {
                    // need to take as many as position frame delivers
                    for (var i = 0; i < motionTargetIntJointValues?.Count; i++)
                    {
                        if (i < allJointValues.Length)
                        {
                            allJointValues[i] = motionTargetIntJointValues[i];
                        }
                    }
                }
            }
        }

        private static void SetConfigurationMode(IMotionTarget motionTarget, IPositionFrame posFrame, bool? findBestConfiguration)
        {
            var controller = posFrame?.Controller;
            // Null takes the mode from the controller's "ConfigurationMode" property; true selects
            // Best and false selects Predefined. HandlePositionFrame passes false.
            motionTarget.ConfigurationMode = !findBestConfiguration.HasValue
                ? (ConfigurationMode) controller?.GetProperty("ConfigurationMode").Value
                : findBestConfiguration.Value
                    ? ConfigurationMode.Best
                    : ConfigurationMode.Predefined;
        }

        private static void SetMotionTargetToolBase(IMotionTarget motionTarget, IPositionStatement posStatement)
        {
            // A missing base or tool gets an empty name and a default matrix; a present one only
            // sets the name and leaves the target's matrix as it was.
            motionTarget.BaseName = posStatement.Base != null ? posStatement.Base.Name : "";
            if (posStatement.Base == null)
            {
                motionTarget.BaseMatrix = default(Matrix);
            }

            motionTarget.ToolName = posStatement.Tool != null ? posStatement.Tool.Name : "";
            if (posStatement.Tool == null)
            {
                motionTarget.ToolMatrix = default(Matrix);
            }
        }

        /// <summary>
        /// The counter is shared by ref across all frames of one statement. The tuple is built
        /// before the write-back, so it reports the configuration and status the target had after
        /// loading.
        /// </summary>
        private Tuple<string, PositionStatus> HandlePositionFrame(IPositionFrame posFrame, string setConfig, bool apply,
            IPositionStatement positionStatement, IMotionTarget target, IList<string> configurations,
            ref int countOfValidCofigurations)
        {
            FillTargetFromPositionHandler(target, positionStatement, posFrame, findBestConfiguration: false);
            if (setConfig != null)
            {
                // A null setConfig keeps whatever configuration loading produced; otherwise the
                // named entry's index in the controller list is forced.
                target.CurrentConfiguration = configurations.IndexOf(setConfig);
            }

            // The index maps back into the same controller list, so index 2, for example, yields
            // the third configuration name.
            var newConfig = configurations[target.CurrentConfiguration];
            var status = target.Status;
            var tuple = new Tuple<string, PositionStatus>(newConfig, status);
            if (status == PositionStatus.Valid)
            {
                countOfValidCofigurations++;
            }

            if (apply)
            {
                FillPositionFromTargetHandler(target, positionStatement, posFrame, updateMatrix: false);
            }

            return tuple;
        }

        private IList<Tuple<string, PositionStatus>> HandlePositionStatement(IPositionStatement positionStatement,
            string initialConfig, bool apply, IMotionTarget target, IList<string> configurations,
            out int numberOfValidReturnConfigs)
        {
            var countOfValidCofigurations = 0;
            var result = new List<Tuple<string, PositionStatus>>();
            // A null statement yields an empty list and a count of zero.
            if (positionStatement == null)
            {
                numberOfValidReturnConfigs = countOfValidCofigurations;
                return result;
            }

            // Frames are handled in order: custom points first, then the help point for circular
            // motion only, then the main point. For example, a circular statement with two custom
            // points yields four tuples.
            if (positionStatement is ILanviTixPositionStatement landaliaPositionStatement)
            {
                //either PTP, LIN, CIRC should be handled here
                foreach (var posFrame in landaliaPositionStatement.GetCustomPoints())
                {
                    result.Add(HandlePositionFrame(posFrame, initialConfig, apply, positionStatement, target,
                        configurations, ref countOfValidCofigurations));
                }

                if (landaliaPositionStatement.MotionType == MotionStatementType.Circ)
                {
                    var helpPoint = landaliaPositionStatement.GetHelpPoint();
                    result.Add(HandlePositionFrame(helpPoint, initialConfig, apply, positionStatement, target,
                        configurations, ref countOfValidCofigurations));
                }

                var point = landaliaPositionStatement.GetPoint();
                result.Add(HandlePositionFrame(point, initialConfig, apply, positionStatement, target,
                    configurations, ref countOfValidCofigurations));
            }
            else if (positionStatement.Positions.Count != 1)
            {
                // Statements of other kinds must carry exactly one position; otherwise an error is
                // posted and the list stays empty.
                IoC.Get<IMessageService>()
                    .AppendMessage(Resources.PositionConfigFinder_MultiPositionError, MessageLevel.Error);
            }
            else
            {
                var posFrame = positionStatement.Positions[0];
                result.Add(HandlePositionFrame(posFrame, initialConfig, apply, positionStatement, target,
                    configurations, ref countOfValidCofigurations));
            }

            numberOfValidReturnConfigs = countOfValidCofigurations;
            return result;
        }

        private IEnumerable<Tuple<string, PositionStatus>> TryOrApplyConfigOnPositions(IEnumerable<IPositionStatement> statements,
            string initialConfig, out int numberOfValidReturnConfigs, bool apply)
        {
            var countOfValidCofigurations = 0;
            // Set before the early return so that callers see zero there.
            numberOfValidReturnConfigs = countOfValidCofigurations;

            var returnTuple = new List<Tuple<string, PositionStatus>>();

            // A null or empty sequence, or a first statement without a controller, ends here with
            // an empty list. This also happens while the layout is closing.
            var controller = statements?.FirstOrDefault()?.GetRobotController();
            if (controller == null || SharedPlugin.IsLayoutClosing)
            {
                return returnTuple;
            }

            // One target, taken from the first statement's controller, serves all statements and
            // is disposed when the loop ends.
            using (var target = controller.CreateTarget())
            {
                // Listed once so that name lookups and index reads use the same order for every
                // frame.
                var controllerConigurations = controller.Configurations.ToList();

                var first = true;
                foreach (var statement in statements)
                {
                    string setConfig = null;
                    // Only the first statement receives initialConfig; later ones pass null and
                    // keep the configuration the load produced.
                    if (first)
                    {
                        setConfig = initialConfig;
                        first = false;
                    }

                    returnTuple.AddRange(HandlePositionStatement(statement, setConfig, apply, target,
                        controllerConigurations, out countOfValidCofigurations));
                    // Per-statement counts are summed; statements with 2 and 1 valid frames give
                    // 3.
                    numberOfValidReturnConfigs += countOfValidCofigurations;
                }
            }

            return returnTuple;
        }
    }
}
