/*
 * Builds simulator (RRS) motion targets from interpreted KRL motion commands, and offers small
 * helpers that classify, log and read those commands. Each CreateRrsMotionTarget overload first
 * writes the command's advance value to the RRS robot controller. It then gets a fresh target from
 * the RRS motion controller and fills in motion type, target type, position or joints,
 * configuration string, external axes, base and tool names, and flyby data through the shared Set*
 * helpers below. The module id of the RRS motion controller selects between the default module and
 * the LANDALIA RCS behaviour for configuration, flyby and orientation data. Arc commands yield a
 * help target, an end target and an optional angle target, with ids drawn in that order from a
 * caller-supplied provider. Trace output goes through Log, so the ToParameterString dumps are only
 * built when trace logging is on.
 */
using System;

using System.Collections.Generic;

using System.Linq;

using System.Text;

using Landalia.Logging;

using LanviTix.ProgrammingCore.Conversion;

using LanviTix.ProgrammingCore.Execution.Planning;

using LanviTix.ProgrammingCore.Statements;



using BelneVel.KrlInterpreter.MotionExecution;

using BelneVel.KrlInterpreter.MotionExecution.Commands;

using BelneVel.KrlInterpreter.MotionExecution.Types;



using TelveVo.Create3D;

using TelveVo.Create3D.Rrs;

using TelveVo.Create3D.Rrs.Landalia;

using TelveVo.UX.Shared;



using Frame = BelneVel.KrlInterpreter.MotionExecution.Types.Frame;



namespace LanviTix.ProgrammingCore.Execution

{

    /// <summary>
    /// Implements the extension methods for the simulator.
    /// </summary>
    public static class SimulationExtensions

    {

        #region Static Fields

        /// <summary>
        /// Holds the related logger.
        /// </summary>
        private static readonly ILogger Logger = LoggerFactory.GetLogger(typeof(SimulationExtensions));

        /// <summary>
        /// The module id of the default RRS.
        /// </summary>
        private const int DefaultModuleId = 1;

        /// <summary>
        /// The module id of the LANDALIA RCS.
        /// </summary>
        private const int LandaliaRcsModuleId = 50;

        /// <summary>
        /// The parameter index of the circular angle.
        /// </summary>
        private const int AngleParameterIndex = 2;

        #endregion



        #region Public Methods

        /// <summary>
        ///     Checks the current advance value and adjusts if it has changed.
        /// </summary>
        public static void CheckAdvanceValue(this IRrsRobotController rrsRobotController, int advanceValue)

        {

            // The property is read with -1 as the fallback and written only when it differs from
            // the requested value, so a run of commands with the same advance value causes a
            // single write. Every CreateRrsMotionTarget overload calls this before creating any
            // target.
            if (rrsRobotController.GetPropertyValue("RcsAdvanceMotion", -1) != advanceValue)

            {

                rrsRobotController.SetPropertyValue("RcsAdvanceMotion", advanceValue);

            }

        }



        /// <summary>
        ///     Checks the current filter value and adjusts if it has changed.
        /// </summary>
        public static void CheckFilterValue(this IRrsRobotController rrsRobotController, int filter)

        {

            // Same read-compare-write pattern as CheckAdvanceValue, for the motion filter
            // property, again with -1 as the fallback read value. A filter equal to the stored one
            // leaves the controller untouched.
            if (rrsRobotController.GetPropertyValue("RcsMotionFilter", -1) != filter)

            {

                rrsRobotController.SetPropertyValue("RcsMotionFilter", filter);

            }

        }



        /// <summary>
        ///     Creates a RRS target for a C_CIRC motion command.
        /// </summary>
        /// <returns>
        ///     The created targets. The first target contains the to command HelpTargetDescription, the second target the to
        ///     command CartesianTargetDescription.
        /// </returns>
        public static RrsCircTargets CreateRrsMotionTarget(
            this ICircMotionCommand motionCommand,
            Func<int> idProvider,
            IRrsMotionController rrsMotionController,
            IRrsRobotController rrsRobotController,
            IRobotController robotController,
            MotionToolBaseHelper toolBaseHelper,
            IMotionTarget calculationTarget
        )

        {

            // The advance value comes from the Cartesian motion data. It is written before any
            // target exists, so it stays written even if a later step in this method throws.
            CheckAdvanceValue(rrsRobotController, motionCommand.CartesianMotionData.AdvanceValue);

            // Both targets come straight from the motion controller. Unlike the linear and PTP
            // overloads, they are not passed through InitializeFrom, so the assignments below are
            // the only values this method gives them.
            IRrsMotionTarget helpTarget = rrsMotionController.CreateTarget();

            IRrsMotionTarget endTarget = rrsMotionController.CreateTarget();

            // Ids are drawn in a fixed order: help, then angle if present, then end. With a
            // provider counting up from 10, an arc with an angle gets help 10, angle 11 and end
            // 12; without an angle it gets help 10 and end 11.
            helpTarget.Id = idProvider();
            IRrsMotionTarget angleTarget = null;
            // The angle target has no position. It only carries the angle as a target parameter at
            // AngleParameterIndex. When the command has no angle it stays null and is passed to
            // RrsCircTargets as null.
            if (motionCommand.Angle != null)
            {
                angleTarget = rrsMotionController.CreateTarget();
                angleTarget.Id = idProvider();
                angleTarget.RrsTargetParameterDefinition = new RrsTargetParameterDefinition(AngleParameterIndex, motionCommand.Angle.Value);
            }
            endTarget.Id = idProvider();



            // Both arc points get CircularVia and AbsoluteWrtObject no matter what the
            // descriptions' own TargetType is. The single-target overloads instead convert
            // TargetType through ToVcRrsTargetType.
            helpTarget.RrsMotionType = RrsMotionType.CircularVia;

            endTarget.RrsMotionType = RrsMotionType.CircularVia;



            helpTarget.RrsTargetType = RrsTargetType.AbsoluteWrtObject;

            endTarget.RrsTargetType = RrsTargetType.AbsoluteWrtObject;



            // CreateCartesianTarget converts complete positions directly. If any of X, Y, Z, A, B
            // or C is unset, it first fills the gaps through FillUpMissingValues.
            helpTarget.CartesianPosition = CreateCartesianTarget(
                motionCommand.HelpTargetDescription,
                motionCommand.CartesianMotionData,
                robotController,
                toolBaseHelper
            );

            endTarget.CartesianPosition = CreateCartesianTarget(
                motionCommand.CartesianTargetDescription,
                motionCommand.CartesianMotionData,
                robotController,
                toolBaseHelper
            );



            // On the default module, calculationTarget is mutated by each call. The end point's
            // call therefore overwrites what the help point's call left in it, and the two calls
            // must stay sequential.
            helpTarget.SetRrsConfiguration(
                calculationTarget,
                motionCommand.HelpTargetDescription,
                rrsMotionController,
                robotController,
                toolBaseHelper
            );

            endTarget.SetRrsConfiguration(
                calculationTarget,
                motionCommand.CartesianTargetDescription,
                rrsMotionController,
                robotController,
                toolBaseHelper
            );



            // External axis values come from each point's own target description, not from a
            // shared source.
            helpTarget.SetExternalJoints(
                motionCommand.HelpTargetDescription.Target.ToExternalJointTargets(robotController)
            );

            endTarget.SetExternalJoints(
                motionCommand.CartesianTargetDescription.Target.ToExternalJointTargets(robotController)
            );



            // The help point's base name and tool name come from the help description's frames.
            // The tool load comes from the motion data shared by both points.
            helpTarget.BaseName = toolBaseHelper.GetBaseFromFrame(
                motionCommand.HelpTargetDescription.BaseFrame,
                motionCommand.HelpTargetDescription.BaseNumber
            );

            helpTarget.ToolName = toolBaseHelper.GetToolFromFrame(
                motionCommand.HelpTargetDescription.ToolFrame,
                motionCommand.CartesianMotionData.Load
            );

            // External TCP is true only when the IPO mode is Tcp; every other mode leaves it
            // false.
            helpTarget.UseExternalTcp = motionCommand.CartesianMotionData.IpoMode == InterpolationMode.Tcp;



            endTarget.BaseName = toolBaseHelper.GetBaseFromFrame(
                motionCommand.HelpTargetDescription.BaseFrame,
                motionCommand.HelpTargetDescription.BaseNumber
            );

            endTarget.ToolName = toolBaseHelper.GetToolFromFrame(
                motionCommand.HelpTargetDescription.ToolFrame,
                motionCommand.CartesianMotionData.Load
            );

            endTarget.UseExternalTcp = motionCommand.CartesianMotionData.IpoMode == InterpolationMode.Tcp;



            // For C_CIRC, flyby data and orientation interpolation mode go on the end target only.
            // The help target gets none of these from this method. Missing APO values make these
            // setters throw InvalidOperationException.
            endTarget.SetRrsFlybyParameter(
                motionCommand.CartesianTargetDescription,
                motionCommand.CartesianMotionData
            );

            endTarget.SetVcFlybyParameter(
                motionCommand.CartesianTargetDescription,
                motionCommand.CartesianMotionData,
                rrsMotionController
            );

            endTarget.SetRcsOrientationInterpolationMode(motionCommand.CartesianMotionData, rrsMotionController);

            // The lambda defers building both parameter dumps until Log has confirmed that trace
            // output is on.
            Log(
                Logger,
                () =>

                    "# Circ\n " + helpTarget.ToParameterString() + endTarget.ToParameterString()
            );

            // angleTarget is null here whenever the command had no angle.
            return new RrsCircTargets(helpTarget, endTarget, angleTarget);

        }



        /// <summary>
        ///     Creates a RRS target for a S_CIRC motion command.
        /// </summary>
        /// <returns>
        ///     The created targets. The first target contains the to command HelpTargetDescription, the second target the to
        ///     command CartesianTargetDescription.
        /// </returns>
        public static RrsCircTargets CreateRrsMotionTarget(
            this ISCircMotionCommand motionCommand,
            Func<int> idProvider,
            IRrsMotionController rrsMotionController,
            IRrsRobotController rrsRobotController,
            IRobotController robotController,
            MotionToolBaseHelper toolBaseHelper,
            IMotionTarget calculationTarget
        )

        {

            // S_CIRC is built like C_CIRC: the same id order, motion and target types, positions,
            // configuration, external axes and names. Only the target that receives flyby and
            // orientation data differs, below.
            CheckAdvanceValue(rrsRobotController, motionCommand.CartesianMotionData.AdvanceValue);

            IRrsMotionTarget helpTarget = rrsMotionController.CreateTarget();

            IRrsMotionTarget endTarget = rrsMotionController.CreateTarget();

            // Id order is help, optional angle, then end, exactly as in the C_CIRC overload.
            helpTarget.Id = idProvider();
            IRrsMotionTarget angleTarget = null;
            if (motionCommand.Angle != null)
            {
                angleTarget = rrsMotionController.CreateTarget();
                angleTarget.Id = idProvider();
                angleTarget.RrsTargetParameterDefinition = new RrsTargetParameterDefinition(AngleParameterIndex, motionCommand.Angle.Value);
            }
            endTarget.Id = idProvider();



            helpTarget.RrsMotionType = RrsMotionType.CircularVia;

            endTarget.RrsMotionType = RrsMotionType.CircularVia;



            helpTarget.RrsTargetType = RrsTargetType.AbsoluteWrtObject;

            endTarget.RrsTargetType = RrsTargetType.AbsoluteWrtObject;



            helpTarget.CartesianPosition = CreateCartesianTarget(
                motionCommand.HelpTargetDescription,
                motionCommand.CartesianMotionData,
                robotController,
                toolBaseHelper
            );

            endTarget.CartesianPosition = CreateCartesianTarget(
                motionCommand.CartesianTargetDescription,
                motionCommand.CartesianMotionData,
                robotController,
                toolBaseHelper
            );



            helpTarget.SetRrsConfiguration(
                calculationTarget,
                motionCommand.HelpTargetDescription,
                rrsMotionController,
                robotController,
                toolBaseHelper
            );

            endTarget.SetRrsConfiguration(
                calculationTarget,
                motionCommand.CartesianTargetDescription,
                rrsMotionController,
                robotController,
                toolBaseHelper
            );



            helpTarget.SetExternalJoints(
                motionCommand.HelpTargetDescription.Target.ToExternalJointTargets(robotController)
            );

            endTarget.SetExternalJoints(
                motionCommand.CartesianTargetDescription.Target.ToExternalJointTargets(robotController)
            );



            helpTarget.BaseName = toolBaseHelper.GetBaseFromFrame(
                motionCommand.HelpTargetDescription.BaseFrame,
                motionCommand.HelpTargetDescription.BaseNumber
            );

            helpTarget.ToolName = toolBaseHelper.GetToolFromFrame(
                motionCommand.HelpTargetDescription.ToolFrame,
                motionCommand.CartesianMotionData.Load
            );

            helpTarget.UseExternalTcp = motionCommand.CartesianMotionData.IpoMode == InterpolationMode.Tcp;



            endTarget.BaseName = toolBaseHelper.GetBaseFromFrame(
                motionCommand.HelpTargetDescription.BaseFrame,
                motionCommand.HelpTargetDescription.BaseNumber
            );

            endTarget.ToolName = toolBaseHelper.GetToolFromFrame(
                motionCommand.HelpTargetDescription.ToolFrame,
                motionCommand.CartesianMotionData.Load
            );

            endTarget.UseExternalTcp = motionCommand.CartesianMotionData.IpoMode == InterpolationMode.Tcp;



            // Both flyby setters read Approximation1 and the APO values through the end point's
            // description but write onto helpTarget. The end target receives no flyby or
            // orientation data in this overload.
            helpTarget.SetRrsFlybyParameter(
                motionCommand.CartesianTargetDescription,
                motionCommand.CartesianMotionData
            );

            helpTarget.SetVcFlybyParameter(
                motionCommand.CartesianTargetDescription,
                motionCommand.CartesianMotionData,
                rrsMotionController
            );

            // the approximation end criteria for spline motions belongs to the first command

            helpTarget.SetRcsOrientationInterpolationMode(motionCommand.CartesianMotionData, rrsMotionController);

            // The "# SCirc" header tells S_CIRC traces apart from the "# Circ" traces of the
            // classic arc.
            Log(
                Logger,
                () =>

                    "# SCirc\n " + helpTarget.ToParameterString() + endTarget.ToParameterString()
            );

            return new RrsCircTargets(helpTarget, endTarget, angleTarget);

        }



        /// <summary>
        ///     Creates a RRS target for a C_LIN motion command.
        /// </summary>
        /// <returns>
        ///     The created target.
        /// </returns>
        public static IRrsMotionTarget CreateRrsMotionTarget(
            this ICartesianLinMotionCommand motionCommand,
            int targetId,
            IRrsMotionController rrsMotionController,
            IRrsRobotController rrsRobotController,
            IRobotController robotController,
            MotionToolBaseHelper toolBaseHelper,
            IMotionTarget calculationTarget
        )

        {

            // For C_LIN the advance value comes from the Cartesian motion data, which also
            // supplies load, IPO mode and APO values below.
            CheckAdvanceValue(rrsRobotController, motionCommand.CartesianMotionData.AdvanceValue);

            IRrsMotionTarget target = rrsMotionController.CreateTarget();

            target.Id = targetId;

            // Initialization runs right after creation, so every explicit assignment that follows
            // takes precedence over what InitializeFrom sets.
            target.InitializeFrom(robotController, RrsMotionTargetInitializationOptions.CartesianMotionTarget);



            target.RrsMotionType = RrsMotionType.LinearInterpolation;

            // Unlike the arc overloads, the target type follows the description's own TargetType.
            target.RrsTargetType = motionCommand.CartesianTargetDescription.TargetType.ToVcRrsTargetType();

            target.CartesianPosition = CreateCartesianTarget(
                motionCommand.CartesianTargetDescription,
                motionCommand.CartesianMotionData,
                robotController,
                toolBaseHelper
            );

            // On the default module this stores a computed "C n" or "C n T ..." string. On
            // LANDALIA RCS it stores the status-and-turn string. Any other module id throws
            // InvalidOperationException here, after the position has already been set.
            target.SetRrsConfiguration(
                calculationTarget,
                motionCommand.CartesianTargetDescription,
                rrsMotionController,
                robotController,
                toolBaseHelper
            );

            target.SetExternalJoints(
                motionCommand.CartesianTargetDescription.Target.ToExternalJointTargets(robotController)
            );



            // Base and tool names are resolved from this command's own description frames. The
            // tool load comes from the motion data.
            target.BaseName = toolBaseHelper.GetBaseFromFrame(
                motionCommand.CartesianTargetDescription.BaseFrame,
                motionCommand.CartesianTargetDescription.BaseNumber
            );



            target.ToolName = toolBaseHelper.GetToolFromFrame(
                motionCommand.CartesianTargetDescription.ToolFrame,
                motionCommand.CartesianMotionData.Load
            );

            target.UseExternalTcp = motionCommand.CartesianMotionData.IpoMode == InterpolationMode.Tcp;



            // SetRrsFlybyParameter fills the RRS flyby block and SetVcFlybyParameter fills the VC
            // block. Both throw InvalidOperationException when the approximation needs an APO
            // value that the motion data lacks.
            target.SetRrsFlybyParameter(
                motionCommand.CartesianTargetDescription,
                motionCommand.CartesianMotionData
            );

            target.SetVcFlybyParameter(
                motionCommand.CartesianTargetDescription,
                motionCommand.CartesianMotionData,
                rrsMotionController
            );



            // Linear targets also get an orientation interpolation mode, derived from the motion
            // data's orientation type and circ type and from the module id.
            target.SetRcsOrientationInterpolationMode(motionCommand.CartesianMotionData, rrsMotionController);



            // Only the target dump is logged, with no command header, unlike the arc overloads.
            Log(
                Logger,

                () => " " + target.ToParameterString()
            );

            return target;

        }



        /// <summary>
        ///     Creates a RRS target for a S_LIN motion command.
        /// </summary>
        /// <returns>
        ///     The created target.
        /// </returns>
        public static IRrsMotionTarget CreateRrsMotionTarget(
            this ICartesianSLinMotionCommand motionCommand,
            int targetId,
            IRrsMotionController rrsMotionController,
            IRrsRobotController rrsRobotController,
            IRobotController robotController,
            MotionToolBaseHelper toolBaseHelper,
            IMotionTarget calculationTarget
        )

        {

            // S_LIN uses the same linear motion type and the same sequence of setters as C_LIN.
            CheckAdvanceValue(rrsRobotController, motionCommand.CartesianMotionData.AdvanceValue);

            IRrsMotionTarget target = rrsMotionController.CreateTarget();

            target.Id = targetId;

            // As for C_LIN, initialization precedes the explicit assignments so that they win.
            target.InitializeFrom(robotController, RrsMotionTargetInitializationOptions.CartesianMotionTarget);



            target.RrsMotionType = RrsMotionType.LinearInterpolation;

            target.RrsTargetType = motionCommand.CartesianTargetDescription.TargetType.ToVcRrsTargetType();

            target.CartesianPosition = CreateCartesianTarget(
                motionCommand.CartesianTargetDescription,
                motionCommand.CartesianMotionData,
                robotController,
                toolBaseHelper
            );

            target.SetRrsConfiguration(
                calculationTarget,
                motionCommand.CartesianTargetDescription,
                rrsMotionController,
                robotController,
                toolBaseHelper
            );

            target.SetExternalJoints(
                motionCommand.CartesianTargetDescription.Target.ToExternalJointTargets(robotController)
            );



            target.BaseName = toolBaseHelper.GetBaseFromFrame(
                motionCommand.CartesianTargetDescription.BaseFrame,
                motionCommand.CartesianTargetDescription.BaseNumber
            );



            target.ToolName = toolBaseHelper.GetToolFromFrame(
                motionCommand.CartesianTargetDescription.ToolFrame,
                motionCommand.CartesianMotionData.Load
            );

            target.UseExternalTcp = motionCommand.CartesianMotionData.IpoMode == InterpolationMode.Tcp;



            target.SetRrsFlybyParameter(
                motionCommand.CartesianTargetDescription,
                motionCommand.CartesianMotionData
            );

            target.SetVcFlybyParameter(
                motionCommand.CartesianTargetDescription,
                motionCommand.CartesianMotionData,
                rrsMotionController
            );



            target.SetRcsOrientationInterpolationMode(motionCommand.CartesianMotionData, rrsMotionController);

            Log(
                Logger,

                () => " " + target.ToParameterString()
            );

            return target;

        }



        /// <summary>
        ///     Creates a RRS target for a SPLINE_SLIN motion command.
        /// </summary>
        /// <returns>
        ///     The created target.
        /// </returns>
        public static IRrsMotionTarget CreateRrsMotionTarget(
            this ICartesianSplMotionCommand motionCommand,
            int targetId,
            IRrsMotionController rrsMotionController,
            IRrsRobotController rrsRobotController,
            IRobotController robotController,
            MotionToolBaseHelper toolBaseHelper,
            IMotionTarget calculationTarget
        )

        {

            // SPL follows the C_LIN sequence step for step. The only difference is the motion type
            // chosen below.
            CheckAdvanceValue(rrsRobotController, motionCommand.CartesianMotionData.AdvanceValue);

            IRrsMotionTarget target = rrsMotionController.CreateTarget();

            target.Id = targetId;

            target.InitializeFrom(robotController, RrsMotionTargetInitializationOptions.CartesianMotionTarget);



            // SPL targets use the LANDALIA spline motion type instead of linear interpolation.
            target.RrsMotionType = LandaliaMotionType.Spline;

            // Target type, position, configuration and names are set as for the linear overloads.
            target.RrsTargetType = motionCommand.CartesianTargetDescription.TargetType.ToVcRrsTargetType();

            target.CartesianPosition = CreateCartesianTarget(
                motionCommand.CartesianTargetDescription,
                motionCommand.CartesianMotionData,
                robotController,
                toolBaseHelper
            );

            target.SetRrsConfiguration(
                calculationTarget,
                motionCommand.CartesianTargetDescription,
                rrsMotionController,
                robotController,
                toolBaseHelper
            );

            target.SetExternalJoints(
                motionCommand.CartesianTargetDescription.Target.ToExternalJointTargets(robotController)
            );



            target.BaseName = toolBaseHelper.GetBaseFromFrame(
                motionCommand.CartesianTargetDescription.BaseFrame,
                motionCommand.CartesianTargetDescription.BaseNumber
            );

            target.ToolName = toolBaseHelper.GetToolFromFrame(
                motionCommand.CartesianTargetDescription.ToolFrame,
                motionCommand.CartesianMotionData.Load
            );

            target.UseExternalTcp = motionCommand.CartesianMotionData.IpoMode == InterpolationMode.Tcp;



            target.SetRrsFlybyParameter(
                motionCommand.CartesianTargetDescription,
                motionCommand.CartesianMotionData
            );

            target.SetVcFlybyParameter(
                motionCommand.CartesianTargetDescription,
                motionCommand.CartesianMotionData,
                rrsMotionController
            );

            // SPL targets get an orientation interpolation mode as well, like LIN and SLIN.
            target.SetRcsOrientationInterpolationMode(motionCommand.CartesianMotionData, rrsMotionController);

            Log(
                Logger,

                () => " " + target.ToParameterString()
            );

            return target;

        }



        /// <summary>
        ///     Creates a RRS target for a C_PTP motion command.
        /// </summary>
        /// <returns>
        ///     The created target.
        /// </returns>
        public static IRrsMotionTarget CreateRrsMotionTarget(
            this ICartesianPtpMotionCommand motionCommand,
            int targetId,
            IRrsMotionController rrsMotionController,
            IRrsRobotController rrsRobotController,
            IRobotController robotController,
            MotionToolBaseHelper toolBaseHelper,
            IMotionTarget calculationTarget
        )

        {

            // Point-to-point commands carry JointsMotionData. It supplies the advance value here
            // and, below, the load, IPO mode and APO values.
            CheckAdvanceValue(rrsRobotController, motionCommand.JointsMotionData.AdvanceValue);

            IRrsMotionTarget target = rrsMotionController.CreateTarget();

            target.Id = targetId;

            target.InitializeFrom(robotController, RrsMotionTargetInitializationOptions.CartesianMotionTarget);



            // Joint interpolation towards a Cartesian goal. Unlike the LIN, SLIN, SPL and arc
            // overloads, no orientation interpolation mode is set for PTP targets.
            target.RrsMotionType = RrsMotionType.JointInterpolation;

            target.RrsTargetType = motionCommand.CartesianTargetDescription.TargetType.ToVcRrsTargetType();

            // The Cartesian position is completed with the joint motion data's load and IPO mode
            // when the description leaves components unset.
            target.CartesianPosition = CreateCartesianTarget(
                motionCommand.CartesianTargetDescription,
                motionCommand.JointsMotionData,
                robotController,
                toolBaseHelper
            );

            // The configuration string is still needed for a Cartesian PTP goal, because the goal
            // alone does not fix which joint solution is reached.
            target.SetRrsConfiguration(
                calculationTarget,
                motionCommand.CartesianTargetDescription,
                rrsMotionController,
                robotController,
                toolBaseHelper
            );

            target.SetExternalJoints(
                motionCommand.CartesianTargetDescription.Target.ToExternalJointTargets(robotController)
            );



            target.BaseName = toolBaseHelper.GetBaseFromFrame(
                motionCommand.CartesianTargetDescription.BaseFrame,
                motionCommand.CartesianTargetDescription.BaseNumber
            );

            target.ToolName = toolBaseHelper.GetToolFromFrame(
                motionCommand.CartesianTargetDescription.ToolFrame,
                motionCommand.JointsMotionData.Load
            );

            target.UseExternalTcp = motionCommand.JointsMotionData.IpoMode == InterpolationMode.Tcp;



            target.SetRrsFlybyParameter(
                motionCommand.CartesianTargetDescription,
                motionCommand.JointsMotionData
            );

            target.SetVcFlybyParameter(
                motionCommand.CartesianTargetDescription,
                motionCommand.JointsMotionData,
                rrsMotionController
            );

            Log(
                Logger,

                () => " " + target.ToParameterString()
            );

            return target;

        }



        /// <summary>
        ///     Creates a RRS target for a C_SPTP motion command.
        /// </summary>
        /// <returns>
        ///     The created target.
        /// </returns>
        public static IRrsMotionTarget CreateRrsMotionTarget(
            this ICartesianSPtpMotionCommand motionCommand,
            int targetId,
            IRrsMotionController rrsMotionController,
            IRrsRobotController rrsRobotController,
            IRobotController robotController,
            MotionToolBaseHelper toolBaseHelper,
            IMotionTarget calculationTarget
        )

        {

            // C_SPTP is built exactly like C_PTP: joint interpolation, the joint motion data, and
            // no orientation mode.
            CheckAdvanceValue(rrsRobotController, motionCommand.JointsMotionData.AdvanceValue);

            IRrsMotionTarget target = rrsMotionController.CreateTarget();

            target.Id = targetId;

            target.InitializeFrom(robotController, RrsMotionTargetInitializationOptions.CartesianMotionTarget);



            target.RrsMotionType = RrsMotionType.JointInterpolation;

            target.RrsTargetType = motionCommand.CartesianTargetDescription.TargetType.ToVcRrsTargetType();

            target.CartesianPosition = CreateCartesianTarget(
                motionCommand.CartesianTargetDescription,
                motionCommand.JointsMotionData,
                robotController,
                toolBaseHelper
            );

            target.SetRrsConfiguration(
                calculationTarget,
                motionCommand.CartesianTargetDescription,
                rrsMotionController,
                robotController,
                toolBaseHelper
            );

            target.SetExternalJoints(
                motionCommand.CartesianTargetDescription.Target.ToExternalJointTargets(robotController)
            );



            target.BaseName = toolBaseHelper.GetBaseFromFrame(
                motionCommand.CartesianTargetDescription.BaseFrame,
                motionCommand.CartesianTargetDescription.BaseNumber
            );

            target.ToolName = toolBaseHelper.GetToolFromFrame(
                motionCommand.CartesianTargetDescription.ToolFrame,
                motionCommand.JointsMotionData.Load
            );

            target.UseExternalTcp = motionCommand.JointsMotionData.IpoMode == InterpolationMode.Tcp;



            target.SetRrsFlybyParameter(
                motionCommand.CartesianTargetDescription,
                motionCommand.JointsMotionData
            );

            target.SetVcFlybyParameter(
                motionCommand.CartesianTargetDescription,
                motionCommand.JointsMotionData,
                rrsMotionController
            );

            Log(
                Logger,

                () => " " + target.ToParameterString()
            );

            return target;

        }



        /// <summary>
        ///     Creates a RRS target for a P_PTP motion command.
        /// </summary>
        /// <returns>
        ///     The created target.
        /// </returns>
        public static IRrsMotionTarget CreateRrsMotionTarget(
            this IJointsPtpMotionCommand motionCommand,
            int targetId,
            IRrsMotionController rrsMotionController,
            IRrsRobotController rrsRobotController,
            IRobotController robotController,
            MotionToolBaseHelper toolBaseHelper
        )

        {

            // Joint PTP takes no calculation target, because the goal is given as joint values and
            // no configuration needs solving.
            CheckAdvanceValue(rrsRobotController, motionCommand.JointsMotionData.AdvanceValue);

            IRrsMotionTarget target = rrsMotionController.CreateTarget();

            target.Id = targetId;

            target.InitializeFrom(robotController, RrsMotionTargetInitializationOptions.CartesianMotionTarget);



            target.RrsMotionType = RrsMotionType.JointInterpolation;

            // The target type comes from the joint description rather than a Cartesian one.
            target.RrsTargetType = motionCommand.JointsTargetDescription.TargetType.ToVcRrsTargetType();



            // The configuration is left empty, since the internal joint values set below already
            // fix the pose.
            target.RrsConfiguration = string.Empty;

            // The tool is resolved from a null frame, so only the load selects it. No base name is
            // assigned for joint targets.
            target.ToolName = toolBaseHelper.GetToolFromFrame(null, motionCommand.JointsMotionData.Load);

            // Internal robot axes and external axes both come from the joint description's target.
            target.SetInternalJoints(motionCommand.JointsTargetDescription.Target.ToRobotJointTargets(robotController));

            target.SetExternalJoints(
                motionCommand.JointsTargetDescription.Target.ToExternalJointTargets(robotController)
            );



            // The joint-description overloads of the flyby setters apply the same rules as the
            // Cartesian ones.
            target.SetRrsFlybyParameter(
                motionCommand.JointsTargetDescription,
                motionCommand.JointsMotionData
            );

            target.SetVcFlybyParameter(
                motionCommand.JointsTargetDescription,
                motionCommand.JointsMotionData,
                rrsMotionController
            );

            Log(
                Logger,

                () => " " + target.ToParameterString()
            );

            return target;

        }



        /// <summary>
        ///     Creates a RRS target for a P_SPTP motion command.
        /// </summary>
        /// <returns>
        ///     The created target.
        /// </returns>
        public static IRrsMotionTarget CreateRrsMotionTarget(
            this IJointsSPtpMotionCommand motionCommand,
            int targetId,
            IRrsMotionController rrsMotionController,
            IRrsRobotController rrsRobotController,
            IRobotController robotController,
            MotionToolBaseHelper toolBaseHelper
        )

        {

            // P_SPTP is built exactly like P_PTP: joint interpolation, an empty configuration, and
            // internal plus external joints from the description.
            CheckAdvanceValue(rrsRobotController, motionCommand.JointsMotionData.AdvanceValue);

            IRrsMotionTarget target = rrsMotionController.CreateTarget();

            target.Id = targetId;

            target.InitializeFrom(robotController, RrsMotionTargetInitializationOptions.CartesianMotionTarget);



            target.RrsMotionType = RrsMotionType.JointInterpolation;

            target.RrsTargetType = motionCommand.JointsTargetDescription.TargetType.ToVcRrsTargetType();



            target.RrsConfiguration = string.Empty;

            target.ToolName = toolBaseHelper.GetToolFromFrame(null, motionCommand.JointsMotionData.Load);

            target.SetInternalJoints(motionCommand.JointsTargetDescription.Target.ToRobotJointTargets(robotController));

            target.SetExternalJoints(
                motionCommand.JointsTargetDescription.Target.ToExternalJointTargets(robotController)
            );



            target.SetRrsFlybyParameter(
                motionCommand.JointsTargetDescription,
                motionCommand.JointsMotionData
            );

            target.SetVcFlybyParameter(
                motionCommand.JointsTargetDescription,
                motionCommand.JointsMotionData,
                rrsMotionController
            );

            Log(
                Logger,

                () => " " + target.ToParameterString()
            );

            return target;

        }



        /// <summary>
        ///     Gets the Frame defined by $BASE_NT
        /// </summary>
        public static IFrame GetMotionBaseFrame(this IMotionCommand motionCommand)

        {

            // Six Cartesian command interfaces are tried in this order, and the first match's base
            // frame is returned. Joint commands, SPL commands, triggers and any other type give
            // null. A command implementing several of these interfaces is handled by the earliest
            // matching check.
            var command = motionCommand as ICartesianLinMotionCommand;

            if (command != null)

            {

                return command.CartesianTargetDescription.BaseFrame;

            }

            var ptpCommand = motionCommand as ICartesianPtpMotionCommand;

            if (ptpCommand != null)

            {

                return ptpCommand.CartesianTargetDescription.BaseFrame;

            }

            var circCommand = motionCommand as ICircMotionCommand;

            if (circCommand != null)

            {

                return circCommand.CartesianTargetDescription.BaseFrame;

            }

            var sLinCommand = motionCommand as ICartesianSLinMotionCommand;

            if (sLinCommand != null)

            {

                return sLinCommand.CartesianTargetDescription.BaseFrame;

            }

            var sPtpCommand = motionCommand as ICartesianSPtpMotionCommand;

            if (sPtpCommand != null)

            {

                return sPtpCommand.CartesianTargetDescription.BaseFrame;

            }

            var sCircCommand = motionCommand as ISCircMotionCommand;

            if (sCircCommand != null)

            {

                return sCircCommand.CartesianTargetDescription.BaseFrame;

            }

            return null;

        }



        /// <summary>
        ///     Gets the RRS target count. Circ targets are counted twice.
        /// </summary>
        public static int GetRrsTargetCount(this IList<IMotionCommandBlock> motionCommands)

        {

            // A null list counts as zero. Each CIRC or SCIRC adds 2 for its help and end target,
            // and every other command adds 1. For example, blocks holding LIN, CIRC and PTP give 1
            // + 2 + 1 = 4. The lambda updates the captured count.
            int count = 0;

            if (motionCommands != null)

            {

                motionCommands.ForEach(x => x.Commands.ForEach(

                    motionCommand =>

                    {

                        if (motionCommand is ICircMotionCommand || motionCommand is ISCircMotionCommand)

                        {

                            count += 2;

                        }

                        else

                        {

                            count++;

                        }

                    }

                ));

            }

            return count;

        }



        /// <summary>
        ///     Calculates the configuration and the turn of the axes. With respect to the KSS description of the configuration.
        /// </summary>
        /// <param name="calculationTarget">The helper target that is used for calculation. Will be changed.</param>
        /// <param name="cartesianTargetDescription">The KRL target description.</param>
        /// <param name="robotController">The robot controller.</param>
        /// <param name="toolBaseHelper">The tool base helper.</param>
        /// <returns>The unified robot configuration.</returns>
        public static string GetVcRrsConfiguration(
            this IMotionTarget calculationTarget,
            ICartesianTargetDescription cartesianTargetDescription,
            IRobotController robotController,
            MotionToolBaseHelper toolBaseHelper
        )

        {

            // Status and turn decide how much text is produced. An undefined status gives an empty
            // string. A status without a turn gives only "C n". When both are defined, the result
            // is "C n T" followed by one signed turn per joint.
            var statusAndTurn = cartesianTargetDescription.Target.ToStatusAndTurn();

            if (statusAndTurn.Status.IsUndefined)

            {

                return string.Empty;

            }

            if (statusAndTurn.Turn.IsUndefined)

            {

                // n is the simulator configuration index that ToSimConfigurationIndex derives from
                // the status and the robot controller.
                return string.Format("C {0}", statusAndTurn.Status.ToSimConfigurationIndex(robotController));

            }

            Matrix position = cartesianTargetDescription.Target.ToMatrix();



            // The calculation target is switched to matrix mode with the description's base, its
            // tool with no load, and the status's configuration index. Its joint solution then
            // follows the requested status. These settings stay on the target after the method
            // returns.
            calculationTarget.UseJointValues = false;

            calculationTarget.BaseName = toolBaseHelper.GetBaseFromFrame(
                cartesianTargetDescription.BaseFrame,
                cartesianTargetDescription.BaseNumber
            );

            calculationTarget.ToolName = toolBaseHelper.GetToolFromFrame(cartesianTargetDescription.ToolFrame, null);

            calculationTarget.TargetMode = TargetMode.TargetMatrix;

            calculationTarget.CurrentConfiguration = statusAndTurn.Status.ToSimConfigurationIndex(robotController);

            calculationTarget.TargetMatrix = position;



            // GetAllJointValues solves the pose for the settings above. The turn then adjusts the
            // solved values through GetAdjustedJointValues before each axis turn is counted.
            var jointValues = calculationTarget.GetAllJointValues();

            var values = statusAndTurn.Turn.GetAdjustedJointValues(jointValues, robotController);



            var builder = new StringBuilder();

            builder.Append(string.Format("C {0}", statusAndTurn.Status.ToSimConfigurationIndex(robotController)));

            builder.Append(" T ");



            // One entry is written per robot joint, so values must hold at least Joints.Count
            // entries. Non-negative turns get an explicit plus sign, and negative ones carry their
            // own minus. With index 2 and turns 0, -1, 0, 0, 1, 0 the result is "C 2 T
            // +0-1+0+0+1+0".
            for (int i = 0; i < robotController.Joints.Count; i++)

            {

                int turn = robotController.CalculateJointTurn(values[i]);

                if (turn >= 0)

                {

                    // Invariant formatting keeps the digits independent of the current culture.
                    builder.Append(FormattableString.Invariant($"+{turn}"));

                }

                else

                {

                    builder.Append(FormattableString.Invariant($"{turn}"));

                }

            }



            return builder.ToString();

        }



        /// <summary>
        ///     If the logger is enabled the message is written on trace level.
        /// </summary>
        public static void Log(this ILogger logger, Func<string> message)

        {

            // The message factory is invoked only when trace level is enabled. The dumps built by
            // ToParameterString therefore cost nothing otherwise.
            if (!logger.IsTraceEnabled)

            {

                return;

            }

            logger.Trace(message());

        }



        /// <summary>
        ///     Sets the flyby parameter data for given approximation.
        /// </summary>
        /// <param name="motionData">The motion data containing the flyby values.</param>
        /// <param name="howToFlyBy">The approximatin for this motion.</param>
        /// <param name="parametersToSet">The parameter data that get adjusted.</param>
        public static void SetFlyByCriteriaParameters(
            IMotionData motionData,
            ApproximationCriteria howToFlyBy,
            List<FlybyParameterData> parametersToSet
        )

        {

            // StopAtTarget appends nothing and leaves the list unchanged. Every other handled
            // criterion appends one or three entries, or throws.
            if (howToFlyBy == ApproximationCriteria.StopAtTarget)

            {

                return;

            }



            switch (howToFlyBy)

            {

                // Each branch first checks the APO value it uses and throws
                // InvalidOperationException if it is missing, before appending. A failing call
                // therefore never leaves a partial entry in the list.
                case ApproximationCriteria.ConBelowPtp:

                    if (!motionData.Apo.CPtp.HasValue)

                    {

                        throw new InvalidOperationException("CPTP value not set.");

                    }

                    // The entry's first argument is the criterion's own enum value cast to int,
                    // and its second is always 0.
                    parametersToSet.Add(new FlybyParameterData((int)howToFlyBy, 0, motionData.Apo.CPtp.Value));

                    break;

                // Both path criteria share this branch, use the CDIS value, and pass a fixed first
                // argument of 2 instead of their enum value.
                case ApproximationCriteria.ConBelowPlanarPath:

                case ApproximationCriteria.ConToTarget:

                    if (!motionData.Apo.CDis.HasValue)

                    {

                        throw new InvalidOperationException("CDIS value not set.");

                    }

                    parametersToSet.Add(new FlybyParameterData(2, 0, motionData.Apo.CDis.Value));

                    break;

                // CORI and CVEL entries again use the criterion's enum value as the first
                // argument.
                case ApproximationCriteria.ConOrientationInBestTime:

                    if (!motionData.Apo.COri.HasValue)

                    {

                        throw new InvalidOperationException("CORI value not set.");

                    }

                    parametersToSet.Add(new FlybyParameterData((int)howToFlyBy, 0, motionData.Apo.COri.Value));

                    break;

                case ApproximationCriteria.ConVelocity:

                    if (!motionData.Apo.CVel.HasValue)

                    {

                        throw new InvalidOperationException("CVEL value not set.");

                    }

                    parametersToSet.Add(new FlybyParameterData((int)howToFlyBy, 0, motionData.Apo.CVel.Value));

                    break;

                // Accuracy needs CPTP, CDIS and CORI together. All three are checked first, then
                // appended with fixed first arguments 1, 2 and 3, so the list grows by three
                // entries.
                case ApproximationCriteria.Accuracy:

                    if (!motionData.Apo.CPtp.HasValue)

                    {

                        throw new InvalidOperationException("CPTP value not set.");

                    }

                    if (!motionData.Apo.CDis.HasValue)

                    {

                        throw new InvalidOperationException("CDIS value not set.");

                    }

                    if (!motionData.Apo.COri.HasValue)

                    {

                        throw new InvalidOperationException("CORI value not set.");

                    }

                    parametersToSet.Add(new FlybyParameterData(1, 0, motionData.Apo.CPtp.Value));

                    parametersToSet.Add(new FlybyParameterData(2, 0, motionData.Apo.CDis.Value));

                    parametersToSet.Add(

                        new FlybyParameterData(3, 0, motionData.Apo.COri.Value)

                    );

                    break;

                default:

                    // Any criterion value not listed above is rejected with
                    // ArgumentOutOfRangeException, naming the howToFlyBy argument.
                    throw new ArgumentOutOfRangeException("howToFlyBy", howToFlyBy, null);

            }

        }



        /// <summary>
        ///     Sets the RCS orientation interpolation mode.
        /// </summary>
        /// <param name="target">The RRS motion target.</param>
        /// <param name="motionData">The Vc motion command data.</param>
        /// <param name="rrsMotionController">The RRS motion controller.</param>
        public static void SetRcsOrientationInterpolationMode(
            this IRrsMotionTarget target,
            IMotionData motionData,
            IRrsMotionController rrsMotionController
        )

        {

            // The method starts from TwoAngle interpolation and the constness option mapped from
            // the orientation type, then adjusts both according to the module.
            int orientationConstnessOption = motionData.OrientationType.ToVcLandaliaOrientationConstnessOption();

            int orientationInterpolationMode = StandardInterpolationModes.TwoAngle;

            // On the default module, a joint constness option becomes wrist-in-joint interpolation
            // with variant constness. Other constness options keep TwoAngle unchanged.
            if (rrsMotionController.ModuleId == DefaultModuleId)

            {

                if (orientationConstnessOption == LandaliaOrientationConstnessOption.Joint)

                {

                    orientationInterpolationMode = StandardInterpolationModes.WristInJoint;

                    orientationConstnessOption = StandardOrientationConstnessOption.Variant;

                }

            }



            // Tangential arcs switch to circular slicing only on modules other than the default
            // one. For example, on LANDALIA RCS with joint constness and a tangential circ type,
            // the result is TwoAnglesCircularSlicing with joint constness kept. On the default
            // module the circ type has no effect.
            if (rrsMotionController.ModuleId != DefaultModuleId

                && motionData.CircType == CircType.Tangential)

            {

                orientationInterpolationMode = StandardInterpolationModes.TwoAnglesCircularSlicing;

            }



            // Interpolation mode and constness option are stored together as one value on the
            // target.
            target.RrsOrientationInterpolationMode = new RrsOrientationInterpolationMode(

                orientationInterpolationMode,

                orientationConstnessOption

            );

        }



        /// <summary>
        ///     Sets the RRS configuration.
        /// </summary>
        /// <param name="motionTarget">The target to set configuration for.</param>
        /// <param name="calculationTarget">
        ///     The target used for calculation. It is changed and given calculationTarget.GetAllJointValues() calls lead to
        ///     undefined behaviour.
        /// </param>
        /// <param name="cartesianTargetDescription">The targets KRL description.</param>
        /// <param name="rrsMotionController">The RRS core controller.</param>
        /// <param name="robotController">The robot controller.</param>
        /// <param name="toolBaseHelper">The current tool base helper.</param>
        /// <exception cref="InvalidOperationException">Rrs motion type not support.</exception>
        public static void SetRrsConfiguration(
            this IRrsMotionTarget motionTarget,
            IMotionTarget calculationTarget,
            ICartesianTargetDescription cartesianTargetDescription,
            IRrsMotionController rrsMotionController,
            IRobotController robotController,
            MotionToolBaseHelper toolBaseHelper
        )

        {

            // The module id selects the configuration strategy. Only the default and LANDALIA RCS
            // ids are accepted.
            switch (rrsMotionController.ModuleId)

            {

                case DefaultModuleId:

                    // The default module solves joint values on calculationTarget to produce the
                    // turn digits, which leaves that target changed.
                    motionTarget.RrsConfiguration = calculationTarget.GetVcRrsConfiguration(

                        cartesianTargetDescription,

                        robotController,

                        toolBaseHelper

                    );



                    break;

                case LandaliaRcsModuleId:

                    // LANDALIA RCS takes the configuration text straight from the status and turn,
                    // without solving joints.
                    var statusAndTurn = cartesianTargetDescription.Target.ToStatusAndTurn();

                    // Palletizing robots get the constant palletizer status but keep their turn.
                    if (robotController.IsPalletizing())

                    {

                        statusAndTurn = new StatusAndTurn(StatusByte.PalletizerConstantStatus, statusAndTurn.Turn);

                    }



                    // For the LANDALIA RCS module, the configuration string is taken straight from
                    // the status and turn, with no joint solution.
                    motionTarget.RrsConfiguration = statusAndTurn.LandaliaRrsConfiguration;



                    break;

                default:

                    // Any other module id throws, which aborts the surrounding target creation.
                    throw new InvalidOperationException("Unknown RRS type.");

            }

        }



        /// <summary>
        ///     Sets the RRS flyby parameter.
        /// </summary>
        /// <param name="target">The target.</param>
        /// <param name="targetDescription">The target description.</param>
        /// <param name="motionData">The motion data.</param>
        public static void SetRrsFlybyParameter(
            this IRrsMotionTarget target,
            ICartesianTargetDescription targetDescription,
            IMotionData motionData
        )

        {

            // StopAtTarget yields FlybyOn false and an empty parameter list. Any other handled
            // criterion yields FlybyOn true with the entries from SetFlyByCriteriaParameters. The
            // qualifier is mapped from the same approximation.
            var approximation = targetDescription.Approximation1;



            var parameters = new List<FlybyParameterData>();

            SetFlyByCriteriaParameters(

                motionData,

                targetDescription.Approximation1,

                parameters

            );

            // If SetFlyByCriteriaParameters throws, this assignment never runs and RrsFlybyData
            // keeps its previous value.
            target.RrsFlybyData = new RrsFlybyParameters(
                approximation.ToVcFlybyQualifier(),

                approximation != ApproximationCriteria.StopAtTarget,

                parameters

            );

        }



        /// <summary>
        ///     Sets the RRS flyby parameter.
        /// </summary>
        public static void SetRrsFlybyParameter(
            this IRrsMotionTarget target,
            IJointsTargetDescription targetDescription,
            IMotionData motionData
        )

        {

            // Same rule as the Cartesian overload: the flyby flag is off only for StopAtTarget,
            // and missing APO values throw before assignment.
            var approximation = targetDescription.Approximation1;



            var parameters = new List<FlybyParameterData>();

            SetFlyByCriteriaParameters(motionData, targetDescription.Approximation1, parameters);

            target.RrsFlybyData = new RrsFlybyParameters(
                approximation.ToVcFlybyQualifier(),

                approximation != ApproximationCriteria.StopAtTarget,

                parameters

            );

        }



        /// <summary>
        ///     Sets the VC flyby parameter for jointTargetDescriptions.
        /// </summary>
        public static void SetVcFlybyParameter(
            this IRrsMotionTarget target,
            IJointsTargetDescription targetDescription,
            IMotionData motionData,
            IRrsMotionController rrsMotionController
        )

        {

            // There are three outcomes. StopAtTarget gives distance accuracy 0. ConToTarget gives
            // distance accuracy with the CDIS value and throws if CDIS is missing. Any other
            // criterion throws NotSupportedException on the default module and leaves VCFlybyData
            // untouched on other modules.
            var approximation = targetDescription.Approximation1;



            if (approximation == ApproximationCriteria.StopAtTarget)

            {

                target.VCFlybyData = new VCFlybyParameters(AccuracyMethod.Distance, 0);

                return;

            }



            if (approximation == ApproximationCriteria.ConToTarget)

            {

                if (!motionData.Apo.CDis.HasValue)

                {

                    throw new InvalidOperationException("CDIS value not set.");

                }

                target.VCFlybyData = new VCFlybyParameters(AccuracyMethod.Distance, motionData.Apo.CDis.Value);

                return;

            }



            if (rrsMotionController.ModuleId == DefaultModuleId)

            {

                throw new NotSupportedException($"{approximation} not supported for none LANDALIA RRS.");

            }

        }



        /// <summary>
        ///     Sets the VC flyby parameter for cartesianTargetDescription.
        /// </summary>
        public static void SetVcFlybyParameter(

            this IRrsMotionTarget target,

            ICartesianTargetDescription targetDescription,

            IMotionData motionData,

            IRrsMotionController rrsMotionController

        )

        {

            // Same three-way rule as the joint-description overload, applied to Cartesian
            // descriptions.
            var approximation = targetDescription.Approximation1;



            if (approximation == ApproximationCriteria.StopAtTarget)

            {

                target.VCFlybyData = new VCFlybyParameters(AccuracyMethod.Distance, 0);

                return;

            }



            if (approximation == ApproximationCriteria.ConToTarget)

            {

                if (!motionData.Apo.CDis.HasValue)

                {

                    throw new InvalidOperationException("CDIS value not set.");

                }

                target.VCFlybyData = new VCFlybyParameters(AccuracyMethod.Distance, motionData.Apo.CDis.Value);

                return;

            }



            if (rrsMotionController.ModuleId == DefaultModuleId)

            {

                throw new NotSupportedException($"{approximation} not supported for none LANDALIA RRS.");

            }

        }



        /// <summary>
        ///     Converts a given parameter data to a readable string.
        /// </summary>
        /// <param name="data">The parameter data.</param>
        /// <returns>A readable string of the given parameter data.</returns>
        public static string ToParameterString(this FlybyParameterData data)

        {

            // Writes one line per field under the runtime type name. It is used for each item in
            // the flyby parameter list of a target dump.
            var builder = new StringBuilder();

            builder

                .AppendLine("#" + data.GetType().FullName)

                .AppendLine($"JointNumber: {data.JointNumber}")

                .AppendLine($"ParameterNumber: {data.ParameterNumber}")

                .AppendLine($"ParameterValue: {data.ParameterValue}");

            return builder.ToString();

        }



        /// <summary>
        ///     Converts a given parameter data to a readable string.
        /// </summary>
        /// <returns>A readable string of the given parameter data.</returns>
        public static string ToParameterString(this RrsJointTarget data)

        {

            // Writes one line per field under the runtime type name. It is used for each internal
            // and external joint in a target dump.
            var builder = new StringBuilder();

            builder

                .AppendLine("#" + data.GetType().FullName)

                .AppendLine($"IsEnabled: {data.IsEnabled}")

                .AppendLine($"TypeOfJoint: {data.TypeOfJoint}")

                .AppendLine($"AbsoluteValue: {data.AbsoluteValue}");

            return builder.ToString();

        }



        /// <summary>
        ///     Converts a given rrs target to a readable string.
        /// </summary>
        /// <param name="target">The target to convert.</param>
        /// <returns>A readable string of the given rrs target.</returns>
        public static string ToParameterString(this IRrsMotionTarget target)

        {

            // Reads CartesianPosition, RrsFlybyData, RrsOrientationInterpolationMode,
            // RrsPointAccuracyData and both joint collections directly. All of them must be
            // non-null for the dump to succeed.
            var builder = new StringBuilder();

            builder

                .AppendLine("############# " + target.GetType().FullName)

                .AppendLine($"target.Id: {target.Id}")

                .AppendLine($"RrsTargetType: {target.RrsTargetType}")

                .AppendLine($"RrsMotionType: {target.RrsMotionType}")

                .AppendLine("BaseName: " + target.BaseName)

                .AppendLine("ToolName: " + target.ToolName)

                .AppendLine("RrsConfiguration: " + target.RrsConfiguration)

                .AppendLine($"UseExternalTcp: {target.UseExternalTcp}")

                .AppendLine($"CartesianPosition.TargetMatrix: {target.CartesianPosition.TargetMatrix}")

                .AppendLine($"CartesianPosition.OrientationIsEnabled: {target.CartesianPosition.OrientationIsEnabled}")

                .AppendLine($"CartesianPosition.PositionIsEnabled: {target.CartesianPosition.PositionIsEnabled}")

                .AppendLine($"CycleTime: {target.CycleTime}")

                .AppendLine($"InternalJointCount: {target.InternalJointCount}")

                .AppendLine("InternalJoints: " + target.InternalJoints.ToParameterString(x => x.ToParameterString()))

                .AppendLine($"ExternalJointCount: {target.ExternalJointCount}")

                .AppendLine("ExternalJoints: " + target.ExternalJoints.ToParameterString(x => x.ToParameterString()))

                .AppendLine($"RrsFlybyData.FlybyOn: {target.RrsFlybyData.FlybyOn}")

                .AppendLine($"RrsFlybyData.Criteria: {target.RrsFlybyData.Criteria}")

                .AppendLine(

                    "RrsFlybyData.ParametersToSet: "

                    + target.RrsFlybyData.ParametersToSet.ToParameterString(x => x.ToParameterString())

                )

                .AppendLine($"RrsOrientationInterpolationMode.InterpolationMode: {target.RrsOrientationInterpolationMode.InterpolationMode}")

                .AppendLine($"RrsOrientationInterpolationMode.: {target.RrsOrientationInterpolationMode.OrientationConst}")

                .AppendLine($"RrsPointAccuracyData.AccuracyType: {target.RrsPointAccuracyData.AccuracyType}")

                .AppendLine($"RrsPointAccuracyData.AccuracyValue: {target.RrsPointAccuracyData.AccuracyValue}");

            return builder.ToString();

        }



        /// <summary>
        ///     Converts IEnumerable of T to a readable string.
        /// </summary>
        /// <typeparam name="T">The type of the enumerable.</typeparam>
        /// <param name="values">The IEnumerable to convert.</param>
        /// <param name="itemToPareterStringFunc">Used to convert the items to string.</param>
        /// <returns>A readable string of the given IEnumerable.</returns>
        public static string ToParameterString<T>(this IEnumerable<T> values, Func<T, string> itemToPareterStringFunc)

        {

            // A null collection throws ArgumentNullException instead of printing anything.
            if (values == null)

            {

                throw new ArgumentNullException("values");

            }

            // The sequence is enumerated once into a list, so the count and the item loop see the
            // same items.
            List<T> list = values.ToList();

            var builder = new StringBuilder();

            // This prints List<T>.ToString(), which gives the list's type name rather than its
            // contents.
            builder.AppendLine($"{list}");

            builder.AppendLine("-------- IEnumerable ---------");

            builder.AppendLine($"Count: {list.Count}");

            // The captured index increments per item, numbering items from 0. Two items give a
            // header, "Count: 2", blocks with ItemIdex 0 and 1, and the footer line.
            int index = 0;

            list.ForEach(

                x =>

                {

                    builder.AppendLine("..... Item .....");

                    builder.AppendLine($"ItemIdex: {index++}");

                    builder.Append(itemToPareterStringFunc(x));

                    builder.AppendLine("::::: Item :::::");

                }

            );

            builder.AppendLine("======== IEnumerable =========");

            return builder.ToString();

        }



        /// <summary>
        ///     Converts the motion command block to a readable log message.
        /// </summary>
        /// <param name="motionBlock">The motion command.</param>
        /// <returns>A readable log name for the given target.</returns>
        public static string ToLogDescription(this IMotionCommandBlock motionBlock)

        {

            // Texts longer than 17 characters are cut to 17 and closed with " ...}]". A
            // 30-character text gives "[" plus its first 17 characters plus " ...}]", 24
            // characters in all. Texts of 17 characters or fewer are only bracketed.
            string s = motionBlock.ToString();

            if (s.Length > 17)

            {

                return "[" + s.Substring(0, 17) + " ...}]";

            }

            return "[" + s + "]";

        }



        /// <summary>
        ///     Converts the motion command to a readable log message.
        /// </summary>
        /// <param name="motionCommand">The motion command.</param>
        /// <returns>A readable log name for the given target.</returns>
        public static string ToLogDescription(this IMotionCommand motionCommand)

        {

            // Same 17-character truncation rule as the block overload, applied to a single
            // command's text.
            string s = motionCommand.ToString();

            if (s.Length > 17)

            {

                return "[" + s.Substring(0, 17) + " ...}]";

            }

            return "[" + s + "]";

        }



        /// <summary>
        ///     Converts the motion command of a planned motion target to a readable log message.
        /// </summary>
        /// <returns>A readable log name for the given target.</returns>
        public static string ToLogDescription(this IEnumerable<PlannedMotionTarget> plannedMotionTargets, int targetId)

        {

            // The first planned target with the id is used, so duplicates resolve to the earliest
            // one. A missing id yields a fixed marker instead of null.
            var item = plannedMotionTargets.FirstOrDefault(p => p.TargetId == targetId);

            if (item == null)

            {

                return "[TARGET NOT FOUND]";

            }

            return item.MotionCommand.ToLogDescription();

        }



        /// <summary>
        ///     Checks if all motion commands are trigger commands.
        /// </summary>
        /// <param name="commandBlock">The command block to check.</param>
        /// <returns>Indicates if all containing block are trigger block.</returns>
        public static bool IsTrigger(this IMotionCommandBlock commandBlock)

        {

            // All returns true for an empty sequence, so a block with no commands counts as a
            // trigger block.
            return commandBlock.Commands.All(a => a.IsTrigger());

        }



        /// <summary>
        ///     Checks if all motion commands of a block are StopWhen commands.
        /// </summary>
        /// <param name="commandBlock">The command block.</param>
        /// <returns>Indicates if all containing block are StopWhen block.</returns>
        public static bool IsStopWhen(this IMotionCommandBlock commandBlock)

        {

            // As with IsTrigger, an empty block counts as a StopWhen block.
            return commandBlock.Commands.All(a => a.IsStopWhen());

        }



        /// <summary>
        ///     Checks if all motion commands of a block are trigger or StopWhen commands.
        /// </summary>
        /// <param name="commandBlock">The command block.</param>
        /// <returns>Indicates if all containing block are trigger or StopWhen block.</returns>
        public static bool IsTriggerOrStopWhen(this IMotionCommandBlock commandBlock)

        {

            // A block mixing trigger and StopWhen commands passes here even though IsTrigger and
            // IsStopWhen both return false for it.
            return commandBlock.Commands.All(a => a.IsTrigger() || a.IsStopWhen());

        }



        /// <summary>
        ///     Gets the motion data for the given motion command.
        /// </summary>
        /// <param name="motionCommand">The motion command.</param>
        /// <returns>The containing motion data.</returns>
        public static IMotionData GetMotionData(this IMotionCommand motionCommand)

        {

            // Trigger, stop-when and constant-velocity commands are matched first and carry no
            // motion data. Among the motion kinds, the PTP families return JointsMotionData and
            // the rest return CartesianMotionData, joint SPL included. Unknown types also give
            // null, so callers must handle null.
            switch (motionCommand)

            {

                case IDistanceTriggerMotionCommand _:

                case IPathTriggerMotionCommand _:

                case IStopWhenMotionCommand _:

                case IConstantVelocityMotionCommand _:

                    return null;

                case ICartesianPtpMotionCommand ptpCommand:

                    return ptpCommand.JointsMotionData;

                case IJointsPtpMotionCommand ptpJointsCommand:

                    return ptpJointsCommand.JointsMotionData;

                case ICartesianLinMotionCommand linCommand:

                    return linCommand.CartesianMotionData;

                case ICircMotionCommand circCommand:

                    return circCommand.CartesianMotionData;

                case ICartesianSPtpMotionCommand splineCommand:

                    return splineCommand.JointsMotionData;

                case IJointsSPtpMotionCommand splineJointsCommand:

                    return splineJointsCommand.JointsMotionData;

                case ICartesianSLinMotionCommand slinCommand:

                    return slinCommand.CartesianMotionData;

                case ICartesianSplMotionCommand splCommand:

                    return splCommand.CartesianMotionData;

                case IJointsSplMotionCommand splJointsCommand:

                    return splJointsCommand.CartesianMotionData;

                case ISCircMotionCommand sCircCommand:

                    return sCircCommand.CartesianMotionData;

                default:

                    return null;

            }

        }



        /// <summary>
        ///     Checks if the given motion command is a spline movement.
        /// </summary>
        /// <param name="motionCommand">The motion command to check.</param>
        /// <returns>Indicates of the given motion command is a spline movement.</returns>
        public static bool IsSplineMovement(this IMotionCommand motionCommand)

        {

            // The spline family is SPTP in both forms, SLIN, SPL in both forms, and SCIRC.
            // Everything else, including the classic commands, returns false.
            switch (motionCommand)

            {

                case ICartesianSPtpMotionCommand _:

                case IJointsSPtpMotionCommand _:

                case ICartesianSLinMotionCommand _:

                case ICartesianSplMotionCommand _:

                case IJointsSplMotionCommand _:

                case ISCircMotionCommand _:

                    return true;



                default:

                    return false;

            }

        }



        /// <summary>
        ///     Gets whether the given command is a classic movement.
        /// </summary>
        /// <param name="motionCommand">The motion command to test.</param>
        /// <returns>True if the motion command is a classic movement. False otherwise.</returns>
        public static bool IsClassicMovement(this IMotionCommand motionCommand)

        {

            // The classic family is Cartesian and joint PTP, LIN and CIRC. Spline commands and
            // non-motion commands return false.
            switch (motionCommand)

            {

                case ICartesianPtpMotionCommand _:

                case IJointsPtpMotionCommand _:

                case ICartesianLinMotionCommand _:

                case ICircMotionCommand _:

                    return true;



                default:

                    return false;

            }

        }



        /// <summary>
        ///     Fills up missing values (r1_hm(1) ... r1_hm(6)) for a given target.
        /// </summary>
        /// <param name="cartesianTarget">A target description.</param>
        /// <param name="motionData">The motion data. Containing velocities and accelerations.</param>
        /// <param name="robotController">The robot controller.</param>
        /// <param name="toolBaseHelper">A tool base helper.</param>
        /// <returns>The cartesian target.</returns>
        private static CartesianTarget CreateCartesianTarget(

            ICartesianTargetDescription cartesianTarget,

            IMotionData motionData,

            IRobotController robotController,

            MotionToolBaseHelper toolBaseHelper

        )

        {

            // A position with all six Cartesian components set is converted directly. Both enable
            // flags on the returned target are always true.
            IE6Pos target = cartesianTarget.Target;

            if (!IsIncompletePosition(target))

            {

                return new CartesianTarget(target.ToMatrix(), true, true);

            }



            // For this calculation we need all values. Therefore we fill up missed values from the current robot position



            string baseName = toolBaseHelper.GetBaseFromFrame(cartesianTarget.BaseFrame, cartesianTarget.BaseNumber);

            // The reference pose for the missing components uses the description's base, its tool
            // under the motion load, and the external TCP flag derived from the IPO mode.
            string toolName = toolBaseHelper.GetToolFromFrame(cartesianTarget.ToolFrame, motionData.Load);

            bool useExternalTcp = motionData.IpoMode == InterpolationMode.Tcp;



            return new CartesianTarget(

                FillUpMissingValues(target, baseName, toolName, useExternalTcp, robotController).ToMatrix(),

                true,

                true

            );

        }



        /// <summary>
        ///     Determines if the given position is not empty but incomplete.
        /// </summary>
        /// <param name="position">The position.</param>
        /// <returns>Indicates if the given position is incomplete.</returns>
        private static bool IsIncompletePosition(IPos position)

        {

            // Returns true as soon as any of the six Cartesian components is null, including when
            // all of them are. S, T and the external axes are not checked.
            if (position.X == null)

            {

                return true;

            }

            if (position.Y == null)

            {

                return true;

            }

            if (position.Z == null)

            {

                return true;

            }

            if (position.A == null)

            {

                return true;

            }

            if (position.B == null)

            {

                return true;

            }

            if (position.C == null)

            {

                return true;

            }

            return false;

        }



        /// <summary>
        ///     Fills the missing value for given position. Missing values are taken from the current KRL position of the given
        ///     robot controller.
        /// </summary>
        /// <param name="pos">The incomplete position.</param>
        /// <param name="baseName">The base name for calculation.</param>
        /// <param name="toolName">The tool name for calculation.</param>
        /// <param name="useExternalTcp">The external tcp mode configuration for calculation.</param>
        /// <param name="robotController">The robot controller.</param>
        /// <returns>A position containing all values.</returns>
        private static IE6Pos FillUpMissingValues(

            IE6Pos pos,

            string baseName,

            string toolName,

            bool useExternalTcp,

            IRobotController robotController

        )

        {

            // A temporary target from the robot controller supplies the reference pose. It is
            // disposed when the using block ends, including on return.
            using (IMotionTarget calculationTarget = robotController.CreateTarget())

            {

                calculationTarget.BaseName = baseName;

                calculationTarget.ToolName = toolName;

                calculationTarget.ExternalTcp = useExternalTcp;



                // The reference matrix is converted to a KRL position once and serves as the
                // source for all missing components.
                IE6Pos position = calculationTarget.TargetMatrix.ToKrlPos();



                var result = new E6Pos();

                // Each Cartesian component is taken from pos when set, otherwise from the
                // reference. For example, a pos with only Z = 500 keeps Z 500 and takes X, Y, A, B
                // and C from the reference.
                result.X = pos.X ?? position.X;

                result.Y = pos.Y ?? position.Y;

                result.Z = pos.Z ?? position.Z;

                result.A = pos.A ?? position.A;

                result.B = pos.B ?? position.B;

                result.C = pos.C ?? position.C;

                // Status, turn and E1 to E6 are copied from pos unchanged, nulls included. Only
                // the Cartesian components are ever filled in.
                result.S = pos.S;

                result.T = pos.T;

                result.E1 = pos.E1;

                result.E2 = pos.E2;

                result.E3 = pos.E3;

                result.E4 = pos.E4;

                result.E5 = pos.E5;

                result.E6 = pos.E6;

                return result;

            }

        }

        #endregion

    }

}
