using System;
using BelneVel.Krl2.DataModel;
using Landalia.TechnologyCore.Properties;

namespace Landalia.TechnologyCore
{
    /// <summary>
    /// Parameter Builder used to create intended parameter sets for several spline commands
    /// </summary>
    /// <seealso cref="Landalia.TechnologyCore.ISplineParameterBuilder" />
    public class SplineParameterBuilder : ParameterBuilderBase, ISplineParameterBuilder
    {
        /// <summary>
        /// Construction goes through CreateNew so that every spline parameter set starts from an
        /// empty builder reached by the static factory methods below.
        /// </summary>
        private SplineParameterBuilder()
        {
        }

        /// <summary>
        /// Creates the new instance of <see cref="SplineParameterBuilder"/>.
        /// </summary>
        /// <returns>
        /// The newly created instance.
        /// </returns>
        public static SplineParameterBuilder CreateNew()
        {
            // Each call returns a fresh builder, so parameter sets built by different factory
            // methods never share state.
            return new SplineParameterBuilder();
        }

        /// <summary>
        /// Fors the motion.
        /// Looks,if it's a Spline spcific movement and creates parameter builder for spline motions in this case.
        /// If not,the Movement is out of scope for spline so its not possible to create them.
        /// </summary>
        /// <param name="motion">The motion.</param>
        /// <returns></returns>
        /// <exception cref="System.ArgumentOutOfRangeException">motion - null</exception>
        public static IParameterBuilder ForMotion(Motion motion)
        {
            // Only the three spline motions are mapped here; spline blocks, PTP spline blocks and
            // triggers have their own factory methods and are not reachable through this switch.
            switch (motion)
            {
                case Motion.SPtp:
                    return ForSPtpMovement();
                case Motion.SLin:
                    return ForSLinMovement();
                case Motion.SCirc:
                    return ForSCircMovement();

                default:
                    // Any other motion value, including non-spline motions, ends here with the
                    // rejected value attached to the exception.
                    throw new ArgumentOutOfRangeException(nameof(motion), motion, null);
            }
        }

        /// <summary>
        /// Fors the ptp spline block.
        /// Creates the parameter for a ptp spline command.
        /// the commmand is a ptp command without approximation and the ability to move a spline relativ to a frame
        /// </summary>
        /// <returns>
        /// The instance of the <see cref="ParameterBuilderBase" /> class.
        /// </returns>
        public static IParameterBuilder ForPtpSplineBlock()
        {
            // The PTP spline block marks its point as not global through a fixed KRL parameter at
            // order 100, and the frame data parameter captured here is passed to the point name,
            // tool, base and external TCP parameters so they all read from the same frame.
            return SplineParameterBuilder.CreateNew()
                       .AddProvider("belnevel.basistech.inlineforms.movement.ptpsplblock")
                       .AddKrlParameter("Landalia.IsGlobalPoint", "False", 100)
                       .AddFrameData(out var frameDataParameter, true)
                       .AddSplineBlockPointName(frameDataParameter)
                       .AddIsBlendingEnabled()
                       .AddMovementDataPtp(null, out var ptpDataParameter)
                       .AddMovementDataPtpName(ptpDataParameter)
                       .AddPtpVelocity()
                       .AddCollisionDetectionSetNumber()
                       .AddMovementParameterFieldEnabled(true, p => { p.WithVisibility(false); })
                       .AddToolIndex(frameDataParameter)
                       .AddToolName()
                       .AddBaseIndex(frameDataParameter)
                       .AddBaseName()
                       .AddBaseType()
                       .AddIsExternalTcp(frameDataParameter)
                       .AddApproximationDistancePtp(ptpDataParameter)
                       .AddAccelerationPtp(ptpDataParameter)
                       .AddSimId();
        }


        /// <summary>
        /// Fors the spline trigger.
        /// Creates the parameter for a atomic spline trigger command.
        /// </summary>
        /// <returns>
        /// The instance of the <see cref="ParameterBuilderBase" /> class.
        /// </returns>
        public static IParameterBuilder ForSplineTrigger()
        {
            // The trigger set has no provider, point or motion data; its KRL parameters are
            // ordered by the Order values in each trigger extension, not by the order of the calls
            // in this chain.
            return SplineParameterBuilder.CreateNew()
                       .AddTriggerName()
                       .AddTriggerPath()
                       .AddTriggerOnStart()
                       .AddTriggerDelay()
                       .AddTriggerType()
                       .AddTriggerChannel()
                       .AddTriggerState()
                       .AddTriggerPulseTime()
                       .AddTriggerAssignmentVariable()
                       .AddTriggerAssignmentVaLue()
                       .AddCallMethod()
                       .AddTriggerPrio();

        }


        /// <summary>
        /// Fors the SCirc movement.
        /// Creates the parameters for a spline circ command.
        /// which is a "normal" circ command with an approximation and joints to hit(instead of a target point)
        /// </summary>
        /// <returns>
        /// The instance of the <see cref="ParameterBuilderBase" /> class.
        /// </returns>
        public static IParameterBuilder ForSCircMovement()
        {

            // The circular move is the only one here that adds a help point and an angle, and its
            // movement data is created with the third argument set to true where the linear move
            // and the spline block pass false.
            var currentCircType = SplineParameterBuilder.CreateNew()
                                                 .AddProvider("belnevel.basistech.inlineforms.movement.spline")
                                                 .AddPointName()
                                                 .AddPoint()
                                                 .AddHelpPointName()
                                                 .AddHelpPoint()
                                                 .AddVelocityFieldEnabled(true, p => { p.WithVisibility(false); })
                                                 .AddPathVelocity()
                                                 .AddIsBlendingEnabled()
                                                 //Parameter for deactivate any motions on this command(otherwise Technology motion offset could be transmitted to the robot)
                                                 .AddMovementParameterFieldEnabled(true,
                                                                                   p => p.WithVisibility(false))
                                                 .AddMovementData(null, out var movementDataParameter, true)
                                                 .AddMovementDataName(movementDataParameter)
                                                 .AddCollisionDetectionFieldEnabled(true,
                                                                                    p => { p.WithVisibility(false); })
                                                 .AddCollisionDetectionSetNumber()
                                                 .AddIlfCommand("SCIRC")
                                                 .AddIsExternalTcp()
                                                 .AddToolIndex()
                                                 .AddToolName()
                                                 .AddBaseIndex()
                                                 .AddBaseName()
                                                 .AddBaseType()
                                                 .AddAxisVelocity(movementDataParameter,
                                                                  p => p.WithVisibility(true))
                                                 .AddAcceleration(movementDataParameter,
                                                                  p => p.WithVisibility(false))
                                                 .AddOriType(movementDataParameter)
                                                 .AddCircType()
                                                 .AddApproximationDistance(movementDataParameter)
                                                 .AddAxisAcceleration(movementDataParameter)
                                                 .AddAngle()
                                                 .AddSimId()
                                                 .AddSplineActions()
                                                 .AddMotionSyncParameters();

            // The chain is kept in a local only to return it; the result is the same builder that
            // CreateNew produced.
            return currentCircType;
        }

        /// <summary>
        /// Fors the SPTP movement.
        /// Creates the parameter for a spline ptp command.
        /// which is a command with an approximation and the ability to move to a spline
        /// </summary>
        /// <returns>
        /// The instance of the <see cref="ParameterBuilderBase" /> class.
        /// </returns>
        public static IParameterBuilder ForSPtpMovement()
        {
            // The spline PTP move uses the PTP-specific movement data, velocity, acceleration and
            // approximation parameters, and ends with the PTP spline actions instead of the
            // general spline actions and motion sync parameters.
            return SplineParameterBuilder.CreateNew()
                       .AddProvider("belnevel.basistech.inlineforms.movement.spline")
                       .AddPointName()
                       .AddPoint()
                       .AddIsGlobal()
                       .AddVelocityFieldEnabled(true, p => p.WithVisibility(false))
                       .AddPtpVelocity()
                       .AddMovementParameterFieldEnabled(true, p => p.WithVisibility(false))
                       .AddCollisionDetectionFieldEnabled(true, p => p.WithVisibility(false))
                       .AddIsBlendingEnabled()
                       .AddMovementDataPtp(null, out var movementDataParameter)
                       .AddMovementDataPtpName(movementDataParameter)
                       .AddCollisionDetectionSetNumber()
                       .AddIlfCommand("SPTP")
                       .AddIsExternalTcp()
                       .AddToolIndex()
                       .AddToolName()
                       .AddBaseIndex()
                       .AddBaseName()
                       .AddBaseType()
                       .AddAccelerationPtp(movementDataParameter)
                       .AddApproximationDistancePtp(movementDataParameter)
                       .AddSimId()
                       .AddPtpSplineActions();
        }

        /// <summary>
        /// Fors the SLin movement.
        /// Creates the parameter for a spline lin command.
        /// which is a command with an approximation and the ability to move to joints you have to hit
        /// </summary>
        /// <returns>
        /// The instance of the <see cref="ParameterBuilderBase" /> class.
        /// </returns>
        public static IParameterBuilder ForSLinMovement()
        {
            // The linear move sets the circular type from its movement data but hides it, and
            // keeps the axis velocity and axis acceleration visible.
            return SplineParameterBuilder.CreateNew()
                       .AddProvider("belnevel.basistech.inlineforms.movement.spline")
                       .AddPointName()
                       .AddPoint()
                       .AddIsGlobal()
                       .AddVelocityFieldEnabled(true, p => { p.WithVisibility(false); })
                       .AddPathVelocity()
                       .AddIsBlendingEnabled()
                       .AddMovementParameterFieldEnabled(true, p => { p.WithVisibility(false); })
                       .AddMovementData(null, out var movementDataParameter, false)
                       .AddMovementDataName(movementDataParameter)
                       .AddCollisionDetectionFieldEnabled(true, p => { p.WithVisibility(false); })
                       .AddCollisionDetectionSetNumber()
                       .AddIlfCommand("SLIN")
                       .AddIsExternalTcp()
                       .AddToolIndex()
                       .AddToolName()
                       .AddBaseIndex()
                       .AddBaseName()
                       .AddBaseType()
                       .AddAcceleration(movementDataParameter, p => p.WithVisibility(false))
                       .AddOriType(movementDataParameter)
                       .AddApproximationDistance(movementDataParameter)
                       .AddAxisVelocity(movementDataParameter, p => p.WithVisibility(true))
                       .AddAxisAcceleration(movementDataParameter, p => p.WithVisibility(true))
                       .AddCircType(movementDataParameter, p => p.WithVisibility(false))
                       .AddSimId()
                       .AddSplineActions()
                       .AddMotionSyncParameters();

        }

        /// <summary>
        /// Fors the spline block.
        /// Creates the parameter for a atomic spline block command.
        /// It's a command for triggers to move the program externaly(from a dos script or a logic for example)
        /// to a certain Splieblock(is global or relativ) Inside the Program!
        /// ==> Example: A spline lin command refers to this command.This last one refers to a external Spline
        /// So the Programm can execute a movement from a logic which refers to a Movement outside of the program
        /// </summary>
        /// <returns>
        /// The instance of the <see cref="ParameterBuilderBase" /> class.
        /// </returns>
        public static IParameterBuilder ForSplineBlock()
        {
            // Like the PTP spline block, this fixes the global point flag to False at order 100
            // and ties the point name, tool, base and external TCP to the captured frame data
            // parameter.
            return SplineParameterBuilder.CreateNew()
                       .AddProvider("belnevel.basistech.inlineforms.movement.splblock")
                       .AddKrlParameter("Landalia.IsGlobalPoint", "False", 100)
                       .AddFrameData(out var frameDataParameter, true)
                       .AddSplineBlockPointName(frameDataParameter)
                       .AddIsBlendingEnabled()
                       .AddMovementData(null, out var movementDataParameter, false)
                       .AddMovementDataName(movementDataParameter)
                       .AddPathVelocity()
                       .AddCollisionDetectionSetNumber()
                       .AddMovementParameterFieldEnabled(true, p => { p.WithVisibility(false); })
                       .AddToolIndex(frameDataParameter)
                       .AddToolName()
                       .AddBaseIndex(frameDataParameter)
                       .AddBaseName()
                       .AddBaseType()
                       .AddIsExternalTcp(frameDataParameter)
                       .AddOriType(movementDataParameter)
                       .AddAxisVelocity(movementDataParameter)
                       .AddApproximationDistance(movementDataParameter)
                       .AddAxisAcceleration(movementDataParameter)
                       .AddSimId()
                       .AddMotionSyncParameters();
        }

        /// <summary>
        /// Fors the spl movement.
        /// Typed Parameterbuilder for defining parameter for a spline movement via ILF,since its a "special" motions command.
        /// So ILF can call specific parameter developed for spline motion commands with this syntax
        /// </summary>
        /// <returns></returns>
        public static ISplineParameterBuilder ForSplMovement()
        {
            // Unlike the other factories, this one is written as separate statements and is
            // returned as ISplineParameterBuilder, so callers keep access to the spline-specific
            // extensions.
            var currentSPL = SplineParameterBuilder.CreateNew();
            currentSPL.AddProvider("belnevel.basistech.inlineforms.movement.spline");
            currentSPL.AddPointName();
            currentSPL.AddPoint();
            currentSPL.AddIsGlobal();
            // The velocity, movement parameter and collision detection flags start disabled but
            // visible here, the reverse of the other spline moves, where they are enabled and
            // hidden.
            currentSPL.AddVelocityFieldEnabled(false, p => p.WithVisibility(true));
            // Path velocity and the movement data name are hidden, so the velocity is edited
            // through the movement data itself.
            currentSPL.AddPathVelocity(p => p.WithVisibility(false));
            currentSPL.AddMovementParameterFieldEnabled(false, p => p.WithVisibility(true));
            currentSPL.AddMovementData(null, out var movementDataParameter);
            currentSPL.AddMovementDataName(movementDataParameter, p => p.WithVisibility(false));
            currentSPL.AddCollisionDetectionFieldEnabled(false, p => p.WithVisibility(true));
            currentSPL.AddCollisionDetectionSetNumber();
            currentSPL.AddIlfCommand("SPL");
            // No tool, base index or external TCP parameters are added for this command; only the
            // base type is.
            currentSPL.AddBaseType()
                      .AddOriType(movementDataParameter)
                      .AddApproximationDistance(movementDataParameter)
                      .AddAxisVelocity(movementDataParameter)
                      .AddAxisAcceleration(movementDataParameter)
                      .AddIconName("Statement/Spline")
                      .AddSimId()
                      .AddSplineActions()
                      .AddMotionSyncParameters();

            // The icon name is set only on this command among the factories shown.
            return currentSPL;
        }
    }
}
