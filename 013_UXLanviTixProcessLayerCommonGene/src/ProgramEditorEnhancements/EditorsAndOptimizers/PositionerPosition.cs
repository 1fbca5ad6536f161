/*
 * Writes external positioner joint values into program statements and then picks robot
 * configurations that fit them. It does this in one of two ways. In the first, it reads the
 * current values of the robot controller's external joints that are driven by components connected
 * to a named interface on the robot's root node. It writes those values into every position frame
 * under the statement. In the second, it hands the approach/depart position statements inside
 * process scopes to PositionerApproach along with an approach axis. Each public method first
 * rejects statements that fail StatementExternalTcpChecker. Each then calls
 * PathConfigFinder.SetAllowedInitialConfigValuesFromController and then ApplyBestConfig, so the
 * configuration search runs against joints that are already set. Each ends with a warning-level
 * completion message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Caliburn.Micro;
using UX.LanviTix.ProcessLayer.AxisOptimisation.AimUp;
using UX.LanviTix.ProcessLayer.Common.General.Extensions;
using UX.LanviTix.ProcessLayer.Common.General.ProgramEditorEnhancements.ProcessScopeStatement;
using UX.LanviTix.ProcessLayer.Common.General.Properties;
using UX.LanviTix.ProcessLayer.Shared;
using UX.LanviTix.ProcessLayer.Shared.Extensions;
using UX.LanviTix.ProcessLayer.Shared.Utilities;
using TelveVo.Create3D;

namespace UX.LanviTix.ProcessLayer.Common.General.ProgramEditorEnhancements.EditorsAndOptimizers
{
    /// <summary>
    /// Holds no state beyond the two replaceable collaborators, so the same instance can serve
    /// repeated calls.
    /// </summary>
    public class PositionerPosition
    {

        #region Properties
        /// <summary>
        /// Matched exactly against the Name of a behavior on the robot's root node in
        /// GetCurrentInterfaceJoints; it must equal the interface name as it appears in the model.
        /// </summary>
        private static readonly string robotPositionersJoints = "RobotPositioner";

        /// <summary>
        /// Interface name used for the workpiece positioner, matched the same way as the robot
        /// positioner name.
        /// </summary>
        private static readonly string wokpiecePositionersJoints = "WorkpiecePositionersJoints";

        // DI
        public IPathConfigFinder PathConfigFinder { get; set; } = new PathConfigFinder();

        //DI
        public IPositionerApproach PositionerApproach { get; set; } = new PositioerApproachImplementation();

        #endregion

        #region Methods
        /// <summary>
        /// Freezes the robot positioner's external axes at their current values across the
        /// statement, then re-fits configurations. An invalid statement or robot returns silently,
        /// while an external TCP statement produces an error message instead.
        /// </summary>
        public void ApplyCurrentRobotPositionerJointsToStatement(IStatement statement)
        {
            if (!statement.IsNotNullAndIsValid())
                return;


            var robot = statement.GetRobot();
            if (!robot.IsNotNullAndIsValid())
                return;

            // Checked before any frame is written, so nothing is modified when the statement is
            // unsupported.
            if (!StatementExternalTcpChecker.Check(statement))
            {
                IoC.Get<IMessageService>().AppendMessage(
                    Resources.NotSupportedForExternalTcp, MessageLevel.Error);
                return;
            }

            // Set the fixed external axes
            var getRobotJoints = GetCurrentInterfaceJoints(robot, robotPositionersJoints);
            // If the interface or controller is missing, the dictionary is empty and every frame
            // keeps its original external values, yet the configuration search below still runs.
            ApplyExternalJointsToStatement(statement, getRobotJoints);

            // Cycle through the remainder of movement statements and find the best configuration to fit the invoked external axes joints
            PathConfigFinder.SetAllowedInitialConfigValuesFromController(statement.GetRobotExecutor()?.Controller);
            // Must follow SetAllowedInitialConfigValuesFromController, which sets the allowed
            // starting configuration values this search uses.
            PathConfigFinder.ApplyBestConfig(statement);

            IoC.Get<IMessageService>().AppendMessage(
                Resources.AimUpFinishedRobotPositionerFixed, MessageLevel.Warning);
        }

        /// <summary>
        /// Same flow as the robot positioner method, but it reads the joints tied to the workpiece
        /// positioner interface.
        /// </summary>
        public void ApplyCurrentWorkpiecePositionerJointsToStatement(IStatement statement)
        {
            if (!statement.IsNotNullAndIsValid())
                return;
            

            var robot = statement.GetRobot();
            if (!robot.IsNotNullAndIsValid())
                return;

            if (!StatementExternalTcpChecker.Check(statement))
            {
                IoC.Get<IMessageService>().AppendMessage(
                    Resources.NotSupportedForExternalTcp, MessageLevel.Error);
                return;
            }

            // Set the fixed external axes
            var getRobotJoints = GetCurrentInterfaceJoints(robot, wokpiecePositionersJoints);
            // Process scopes skip their approach/depart children here, so only the process
            // positions receive the frozen joint values.
            ApplyExternalJointsToStatement(statement, getRobotJoints);

            // Cycle through the remainder of movement statements and find the best configuration to fit the invoked external axes joints
            PathConfigFinder.SetAllowedInitialConfigValuesFromController(statement.GetRobotExecutor()?.Controller);
            PathConfigFinder.ApplyBestConfig(statement);

            IoC.Get<IMessageService>().AppendMessage(
                Resources.AimUpFinishedWorkpiecePositionerFixed, MessageLevel.Warning);
        }

        /// <summary>
        /// Fetch the remaining statements in the current controller and apply 
        /// the position for it. Notify the best position
        /// </summary>
        public void ApplyDownhandPositionWorkpiecePositionerJointsToStatement(IStatement statement)
        {
            // The external TCP check is the only guard before the approach step; this method does
            // no validity check of its own on the statement or robot.
            if (!StatementExternalTcpChecker.Check(statement))
            {
                IoC.Get<IMessageService>().AppendMessage(
                    Resources.NotSupportedForExternalTcp, MessageLevel.Error);
                return;
            }

            // Only SystemException is caught; on failure the message is shown and the method
            // returns before the configuration search, so no configuration is applied after a
            // failed approach.
            try
            {
                // Selects the position statements under this statement that are approach/depart
                // statements directly inside a process scope, and positions the workpiece for
                // approach along Z minus.
                PositionerApproach.OnStart(statement.GetPositionStatementsIn(
                   st => st is ApproachDepartStatementBase && st.ParentScope is IProcessScopeStatement), ApproachAxis.ZMinus, 1);
            }
            catch (SystemException exception)
            {
                IoC.Get<IMessageService>()?.AppendMessage(exception.Message, MessageLevel.Error);
                return;
            }

            // Cycle through the remainder of movement statements and find the best configuration to fit the invoked external axes joints
            PathConfigFinder.SetAllowedInitialConfigValuesFromController(statement?.GetRobotExecutor()?.Controller);
            PathConfigFinder.ApplyBestConfig(statement);

            IoC.Get<IMessageService>().AppendMessage(
                Resources.AimUpFinishedWorkpiecePositionerDownhandPosition, MessageLevel.Warning);
        }

        /// <summary>
        /// Fetch the remaining statements in the current controller and apply 
        /// the position for it. Notify the best position
        /// </summary>
        public void ApplyLeftSideDownWorkpiecePositionerJointsToStatement(IStatement statement)
        {
            if (!StatementExternalTcpChecker.Check(statement))
            {
                IoC.Get<IMessageService>().AppendMessage(
                    Resources.NotSupportedForExternalTcp, MessageLevel.Error);
                return;
            }

            try
            {
                // Same selection as the downhand variant, with approach along Y plus.
                PositionerApproach.OnStart(statement.GetPositionStatementsIn(
                    st => st is ApproachDepartStatementBase && st.ParentScope is IProcessScopeStatement), ApproachAxis.YPlus, 1);
            }
            catch (SystemException exception)
            {
                IoC.Get<IMessageService>()?.AppendMessage(exception.Message, MessageLevel.Error);
                return;
            }

            // Cycle through the remainder of movement statements and find the best configuration to fit the invoked external axes joints
            PathConfigFinder.SetAllowedInitialConfigValuesFromController(statement?.GetRobotExecutor()?.Controller);
            PathConfigFinder.ApplyBestConfig(statement);

            IoC.Get<IMessageService>().AppendMessage(
                Resources.AimUpFinishedWorkpiecePositionerLeftSideDown, MessageLevel.Warning);
        }

        /// <summary>
        /// Fetch the remaining statements in the current controller and apply 
        /// the position for it. Notify the best position
        /// </summary>
        public void ApplyRightSideDownWorkpiecePositionerJointsToStatement(IStatement statement)
        {
            if (!StatementExternalTcpChecker.Check(statement))
            {
                IoC.Get<IMessageService>().AppendMessage(
                    Resources.NotSupportedForExternalTcp, MessageLevel.Error);
                return;
            }

            try
            {
                // Same selection as the downhand variant, with approach along Y minus.
                PositionerApproach.OnStart(statement.GetPositionStatementsIn(
                   st => st is ApproachDepartStatementBase && st.ParentScope is IProcessScopeStatement), ApproachAxis.YMinus, 1);
            }
            catch (SystemException exception)
            {
                IoC.Get<IMessageService>()?.AppendMessage(exception.Message, MessageLevel.Error);
                return;
            }

            // Cycle through the remainder of movement statements and find the best configuration to fit the invoked external axes joints
            PathConfigFinder.SetAllowedInitialConfigValuesFromController(statement?.GetRobotExecutor()?.Controller);
            PathConfigFinder.ApplyBestConfig(statement);

            IoC.Get<IMessageService>().AppendMessage(
                Resources.AimUpFinishedWorkpiecePositionerRightSideDown, MessageLevel.Warning);
        }

        /// <summary>
        /// Fetch the remaining statements in the current controller and apply 
        /// the position for it. Notify the best position
        /// </summary>
        public void ApplyToolDownWorkpiecePositionerJointsToStatement(IStatement statement)
        {
            if (!StatementExternalTcpChecker.Check(statement))
            {
                IoC.Get<IMessageService>().AppendMessage(
                    Resources.NotSupportedForExternalTcp, MessageLevel.Error);
                return;
            }

            try
            {
                // Defaults to X minus. The statement's approach-axis property overrides the
                // default, and when the statement lacks that property and is a process scope, its
                // process application statement's property is used. For example, a scope without
                // the property whose application statement holds YPlus uses YPlus. A value that is
                // not an ApproachAxis makes the cast throw, which the catch below reports.
                var approachAxis = ApproachAxis.XMinus;
                var approachAxisProperty = statement?.GetProperty(SnapperPropertyNames.APROACHAXIS);
                if (approachAxisProperty == null && statement is IProcessScopeStatement processScopeStatement)
                    approachAxisProperty = processScopeStatement.ProcessApplicationStatement.GetProperty(SnapperPropertyNames.APROACHAXIS);
                if (approachAxisProperty != null)
                    approachAxis = (ApproachAxis)approachAxisProperty.Value;
                PositionerApproach.OnStart(statement.GetPositionStatementsIn(
                   st => st is ApproachDepartStatementBase && st.ParentScope is IProcessScopeStatement), approachAxis, 1);
            }
            catch (SystemException exception)
            {
                IoC.Get<IMessageService>()?.AppendMessage(exception.Message, MessageLevel.Error);
                return;
            }

            // Cycle through the remainder of movement statements and find the best configuration to fit the invoked external axes joints
            PathConfigFinder.SetAllowedInitialConfigValuesFromController(statement?.GetRobotExecutor()?.Controller);
            PathConfigFinder.ApplyBestConfig(statement);

            IoC.Get<IMessageService>().AppendMessage(
                Resources.AimUpFinishedWorkpiecePositionerToolDown, MessageLevel.Warning);
        }

        /// <summary>
        /// Copies the frame's current external joint values and overwrites only the indices in the
        /// dictionary. For example, the values [10, 20, 30] with {2: 45} become [10, 20, 45]. A key
        /// at or past the length of the frame's list makes the indexer throw.
        /// </summary>
        private void ApplyExternalJointsToPositionFrame(IPositionFrame frame,
            Dictionary<int, double> axesNumbersAndValues)
        {
            if (!frame.IsNotNullAndIsValid())
                return;

            var originalValues = frame.ExternalJointValues;
            var newExternalValues = new List<double>();
            newExternalValues.AddRange(originalValues);
            foreach (var keyValue in axesNumbersAndValues)
                newExternalValues[keyValue.Key] = keyValue.Value;
            frame.SetExternalJoints(newExternalValues);
        }
        /// <summary>
        /// Walks the statement tree recursively. Scopes recurse into their children, path
        /// statements update their SchemaPositions, and position statements update their Positions.
        /// Any other statement type is left unchanged. A statement that is both a path and a
        /// position statement only has its schema positions updated, because the path check comes
        /// first.
        /// </summary>
        private void ApplyExternalJointsToStatement(IStatement statement,
            Dictionary<int, double> axesNumbersAndValues)
        {
            if (!statement.IsNotNullAndIsValid())
                return;

            if (statement is IStatementScope statementScope)
            {
                // The skip applies only to direct children of a process scope; a nested scope
                // works out its own flag when the method recurses into it.
                var skipTargetStatements = statementScope is IProcessScopeStatement;
                foreach (var statementInScope in statementScope.Statements)
                {
                    var isTargetStatement = statementInScope is ApproachDepartStatementBase;
                    if (skipTargetStatements && isTargetStatement)
                        continue;
                    ApplyExternalJointsToStatement(statementInScope, axesNumbersAndValues);
                }
                return;
            }

            if (statement is IPathStatement pathStatement)
            {
                foreach (var position in pathStatement.SchemaPositions)
                    ApplyExternalJointsToPositionFrame(position, axesNumbersAndValues);
                return;
            }

            if (statement is IPositionStatement positionStatement)
            {
                foreach (var position in positionStatement.Positions)
                    ApplyExternalJointsToPositionFrame(position, axesNumbersAndValues);
            }
        }

        /// <summary>
        /// Maps each index in the robot controller's ExternalJoints list to that joint's current
        /// value, keeping only joints whose servo controller belongs to a component connected to
        /// the named interface. Any missing controller, root node or interface yields an empty
        /// dictionary.
        /// </summary>
        private Dictionary<int, double> GetCurrentInterfaceJoints(ISimComponent robotComponent, string interfaceName)
        {
            var getInterfaceValues = new Dictionary<int, double>();

            // Takes the first behavior that is a robot controller; any others on the component are
            // ignored.
            var controller = robotComponent.Behaviors.Where(behavior => behavior is IRobotController).FirstOrDefault() as IRobotController;
            if (!controller.IsNotNullAndIsValid())
                return getInterfaceValues;

            var externalJoints = controller.ExternalJoints;
            var rootNode = robotComponent.RootNode;
            if (!rootNode.IsNotNullAndIsValid())
                return getInterfaceValues;

            var robotInterface = rootNode.Behaviors.Where(behavior => behavior.Name == interfaceName).FirstOrDefault() as ISimInterface;
            if (!robotInterface.IsNotNullAndIsValid())
                return getInterfaceValues;

            var connectedComponents = robotInterface.ConnectedComponents;
            // A set, so several components sharing a servo controller add it once; only the first
            // servo controller of each component is considered.
            var controllers = new HashSet<IServoController>();
            foreach (var component in connectedComponents)
            {
                if (component.IsNotNullAndIsValid())
                {
                    var servoController = component.Behaviors.Where(behavior => behavior is IServoController).FirstOrDefault() as IServoController;
                    if (servoController.IsNotNullAndIsValid())
                        controllers.Add(servoController);
                }
            }
            // Starts at -1 and increments before the check, so the key is each joint's position in
            // ExternalJoints even when earlier joints are skipped. For example, for the joints [A
            // on another controller, B connected, C connected], the result is {1: B's value, 2:
            // C's value}.
            var count = -1;

            foreach (var joint in externalJoints)
            {
                count++;
                if (joint.IsNotNullAndIsValid() && controllers.Contains((joint.Controller)))
                    getInterfaceValues.Add(count, joint.Value);
            }
            return getInterfaceValues;
        }
        #endregion
    }
}
