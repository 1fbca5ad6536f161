namespace Landalia.TechnologyCore
{
    using System.Collections.Generic;

    /// <summary>
    /// Builder of the parameter sets of the basis inline forms (motions, logics, comments, analog
    /// outputs, timer, trace, motion modes).
    /// </summary>
    public class ParameterBuilder : ParameterBuilderBase
    {
        private const string MotionProvider = "belnevel.basistech.inlineforms.movement.old";

        /// <summary>
        /// Construction goes through <see cref="CreateNew"/> and the factory methods.
        /// </summary>
        protected ParameterBuilder()
        {
        }

        /// <summary>
        /// Creates an empty builder.
        /// </summary>
        /// <returns>The new builder.</returns>
        public static ParameterBuilder CreateNew()
        {
            return new ParameterBuilder();
        }

        /// <summary>
        /// Creates the parameters of a PTP motion.
        /// </summary>
        /// <returns>The builder holding the parameters.</returns>
        public static IParameterBuilder ForPtpMovement()
        {
            return CreateNew()
                .AddProvider(MotionProvider)
                .AddIlfCommand("PTP")
                .AddPointName()
                .AddPoint()
                .AddIsGlobal()
                .AddIsBlendingEnabled()
                .AddApxEnabled()
                .AddFrameData(out var frameDataParameter, false)
                .AddMovementDataPtp(null, out var movementDataParameter)
                .AddMovementDataPtpName(movementDataParameter)
                .AddPtpVelocity()
                .AddToolIndex(frameDataParameter)
                .AddToolName()
                .AddBaseIndex(frameDataParameter)
                .AddBaseName()
                .AddBaseType()
                .AddIsExternalTcp(frameDataParameter)
                .AddAccelerationPtp(movementDataParameter)
                .AddApproximationDistancePtp(movementDataParameter)
                .AddCollisionDetectionSetNumber()
                .AddSimId();
        }

        /// <summary>
        /// Creates the parameters of a LIN motion.
        /// </summary>
        /// <returns>The builder holding the parameters.</returns>
        public static IParameterBuilder ForLinMovement()
        {
            return ForPathMovement(false)
                .AddIlfCommand("LIN")
                .AddMotionSyncParameters();
        }

        /// <summary>
        /// Creates the parameters of a CIRC motion: a path motion with help point, circle type and angle.
        /// </summary>
        /// <returns>The builder holding the parameters.</returns>
        public static IParameterBuilder ForCircMovement()
        {
            return ForPathMovement(true)
                .AddIlfCommand("CIRC")
                .AddHelpPointName()
                .AddHelpPoint()
                .AddCircType()
                .AddAngle()
                .AddMotionSyncParameters();
        }

        /// <summary>
        /// Creates the parameters shared by the path motions (LIN, CIRC).
        /// </summary>
        /// <param name="initCircMode">Whether the movement data starts with the circle mode set.</param>
        /// <returns>The builder holding the parameters.</returns>
        public static ParameterBuilder ForPathMovement(bool initCircMode)
        {
            return CreateNew()
                .AddProvider(MotionProvider)
                .AddPointName()
                .AddPoint()
                .AddIsGlobal()
                .AddIsBlendingEnabled()
                .AddApxEnabled()
                .AddFrameData(out var frameDataParameter, false)
                .AddMovementData(null, out VariableCommandParameter movementDataParameter, initCircMode)
                .AddMovementDataName(movementDataParameter)
                .AddPathVelocity()
                .AddToolIndex(frameDataParameter)
                .AddToolName()
                .AddBaseIndex(frameDataParameter)
                .AddBaseName()
                .AddBaseType()
                .AddIsExternalTcp(frameDataParameter)
                .AddAcceleration(movementDataParameter)
                .AddApproximationDistance(movementDataParameter)
                .AddOriType(movementDataParameter)
                .AddCollisionDetectionSetNumber()
                .AddSimId();
        }

        /// <summary>
        /// Creates the parameters of a HOP motion.
        /// </summary>
        /// <param name="hopVersion">The HOP motion the controller offers; with triggers the triggers are added.</param>
        /// <returns>The builder holding the parameters.</returns>
        public static IParameterBuilder ForHopMovement(HopVersion hopVersion)
        {
            var builder = CreateNew()
                .AddProvider("belnevel.basistech.inlineforms.movement.hop")
                .AddPointName()
                .AddPoint()
                .AddIsGlobal()
                .AddIsBlendingEnabled()
                .AddApxEnabled()
                .AddFrameData(out var frameDataParameter, false)
                .AddHopData(null, out var hopDataParameter)
                .AddHopDataName(hopDataParameter)
                .AddHopStartHeight(hopDataParameter)
                .AddHopStartVelocity(hopDataParameter)
                .AddHopStartApproximation(hopDataParameter)
                .AddHopTargetHeight(hopDataParameter)
                .AddHopTargetVelocity(hopDataParameter)
                .AddHopTargetApproximation(hopDataParameter)
                .AddTransferVelocity()
                .AddHopMoveIndirect()
                .AddHopTargetParamsVisible()
                .AddToolIndex(frameDataParameter)
                .AddToolName()
                .AddBaseIndex(frameDataParameter)
                .AddBaseName()
                .AddBaseType()
                .AddIsExternalTcp(frameDataParameter)
                .AddSimId();

            if (hopVersion == HopVersion.HopWithTriggers)
            {
                builder.AddTriggerDataName().AddHopTriggers();
            }

            return builder;
        }

        /// <summary>
        /// Creates the parameters of a motion mode command with every motion mode.
        /// </summary>
        /// <returns>The builder holding the parameters.</returns>
        public static IParameterBuilder ForMotionMode()
        {
            return CreateNew()
                .AddProvider("belnevel.basistech.inlineforms.movementparams.motionmodes")
                .AddMotionMode()
                .AddMotionModeExpression()
                .AddComment()
                .AddUseInlineForm()
                .AddCodeGeneratorType();
        }

        /// <summary>
        /// Creates the parameters of a motion mode command offering the given motion modes.
        /// </summary>
        /// <param name="availableMotionModes">The motion modes the configuration offers.</param>
        /// <returns>The builder holding the parameters.</returns>
        public static IParameterBuilder ForMotionMode(IEnumerable<string> availableMotionModes)
        {
            return CreateNew()
                .AddProvider("belnevel.basistech.inlineforms.movementparams.motionmodes")
                .AddMotionMode(new List<string>(availableMotionModes))
                .AddMotionModeExpression()
                .AddComment()
                .AddUseInlineForm()
                .AddCodeGeneratorType();
        }

        /// <summary>
        /// Creates the parameters of an OUT command.
        /// </summary>
        /// <returns>The builder holding the parameters.</returns>
        public static IParameterBuilder ForOut()
        {
            return CreateNew()
                .AddProvider("belnevel.basistech.inlineforms.logics.out.out")
                .AddIoNumber()
                .AddIoNumberExpression()
                .AddIoName()
                .AddIoState()
                .AddIoStateExpression()
                .AddIoCont()
                .AddComment()
                .AddUseInlineForm()
                .AddCodeGeneratorType();
        }

        /// <summary>
        /// Creates the parameters of a PULSE command.
        /// </summary>
        /// <returns>The builder holding the parameters.</returns>
        public static IParameterBuilder ForPulse()
        {
            return CreateNew()
                .AddProvider("belnevel.basistech.inlineforms.logics.out.pulse")
                .AddIoNumber()
                .AddIoExpression()
                .AddIoName()
                .AddIoState()
                .AddIoStateExpression()
                .AddIoCont()
                .AddPulseTime()
                .AddPulseTimeExpression()
                .AddComment()
                .AddUseInlineForm()
                .AddCodeGeneratorType();
        }

        /// <summary>
        /// Creates the parameters of a SYN OUT command.
        /// </summary>
        /// <returns>The builder holding the parameters.</returns>
        public static IParameterBuilder ForSynOut()
        {
            return CreateNew()
                .AddProvider("belnevel.basistech.inlineforms.logics.out.synout")
                .AddIoNumber()
                .AddIoName()
                .AddIoState()
                .AddIoTriggerType()
                .AddIoPath()
                .AddIoDelay();
        }

        /// <summary>
        /// Creates the parameters of a SYN PULSE command.
        /// </summary>
        /// <returns>The builder holding the parameters.</returns>
        public static IParameterBuilder ForSynPulse()
        {
            return CreateNew()
                .AddProvider("belnevel.basistech.inlineforms.logics.out.synpulse")
                .AddIoNumber()
                .AddIoName()
                .AddIoState()
                .AddIoTriggerType()
                .AddIoPath()
                .AddIoDelay()
                .AddPulseTime();
        }

        /// <summary>
        /// Creates the parameters of a WAIT SEC command.
        /// </summary>
        /// <returns>The builder holding the parameters.</returns>
        public static IParameterBuilder ForWaitSec()
        {
            return CreateNew()
                .AddProvider("belnevel.basistech.inlineforms.logics.wait")
                .AddWaitTime()
                .AddWaitTimeExpression()
                .AddComment()
                .AddUseInlineForm()
                .AddCodeGeneratorType();
        }

        /// <summary>
        /// Creates the parameters of a WAIT FOR command.
        /// </summary>
        /// <returns>The builder holding the parameters.</returns>
        public static IParameterBuilder ForWaitFor()
        {
            return CreateNew()
                .AddProvider("belnevel.basistech.inlineforms.logics.waitfor")
                .AddWaitForCondition()
                .AddWaitForContinue();
        }

        /// <summary>
        /// Creates the parameters of a timer command.
        /// </summary>
        /// <returns>The builder holding the parameters.</returns>
        public static IParameterBuilder ForTimer()
        {
            return CreateNew()
                .AddProvider("belnevel.basistech.inlineforms.logics.timer")
                .AddTimerAction()
                .AddTimerNumber()
                .AddTimerValue()
                .AddTimerBlending()
                .AddTimerOffExpertFlag()
                .AddTimerOnResetFlag();
        }

        /// <summary>
        /// Creates the parameters of a trace command.
        /// </summary>
        /// <returns>The builder holding the parameters.</returns>
        public static IParameterBuilder ForTrace()
        {
            return CreateNew()
                .AddProvider("belnevel.basistech.inlineforms.traceonoff")
                .AddTraceType()
                .AddTraceName()
                .AddTraceDefinition()
                .AddIterations();
        }

        /// <summary>
        /// Creates the parameters of a comment.
        /// </summary>
        /// <returns>The builder holding the parameters.</returns>
        public static IParameterBuilder ForComment()
        {
            return CreateNew()
                .AddProvider("belnevel.basistech.inlineforms.comments.comment")
                .AddCommentName()
                .AddContent()
                .AddIsTimeStamp()
                .AddTimeStamp()
                .AddUseInlineForm()
                .AddCodeGeneratorType();
        }

        /// <summary>
        /// Creates the parameters of a static analog output.
        /// </summary>
        /// <returns>The builder holding the parameters.</returns>
        public static IParameterBuilder ForAnalogStatic()
        {
            return CreateNew()
                .AddProvider("belnevel.basistech.inlineforms.analog.static")
                .AddAnalogChannel()
                .AddAnalogValue();
        }

        /// <summary>
        /// Creates the parameters of a dynamic analog output.
        /// </summary>
        /// <returns>The builder holding the parameters.</returns>
        public static IParameterBuilder ForAnalogDynamic()
        {
            return CreateNew()
                .AddProvider("belnevel.basistech.inlineforms.analog.dynamic")
                .AddAnalogChannel()
                .AddAnalogOnOff()
                .AddAnalogFactor()
                .AddAnalogOffset()
                .AddAnalogControl()
                .AddAnalogDelay();
        }
    }
}
