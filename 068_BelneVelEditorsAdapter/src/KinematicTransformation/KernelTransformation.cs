/*
 * Runs a position transformation through the kernel of the current session; subclasses choose only
 * which kernel translation to use. Transform converts the editor's position and frames into kernel
 * objects made by the session's KernelSystem. It then calls the translation that GetTranslation
 * returns and copies the result back. CanTransform tells the editor in advance whether the
 * transformation may run and with which warning. CurrentSession must be set before either method
 * is called, since both read its ErrorMessage first.
 */
using System;
using BelneVel.EditorsAdapter.Common.KinematicTransformation;
using BelneVel.KernelSystem;
using BelneVel.KernelSystem.Contracts;
using BelneVel.KernelSystem.Mada;
using BelneVel.KernelSystem.Math;

namespace BelneVel.EditorsAdapter.KinematicTransformation
{
    public abstract class KernelTransformation : Common.KinematicTransformation.IPositionTransformation
    {
        /// <summary>
        /// Defines which transformation should be called
        /// </summary>
        protected abstract Func<ICartesianPosition, IFrame, IFrame, IBaseFrame, ICartesianPosition> GetTranslation(KernelSystem.IPositionTransformation transformation);

        /// <summary>
        /// The current session in which the transformation is computed.
        /// </summary>
        public KernelSystemSession CurrentSession { get; set; }


        /// <summary>
        /// Do the transformation with the kernel.
        /// </summary>
        /// <param name="originalPosition">The given non transformated position</param>
        /// <param name="transformationFrame">The transformation frame</param>
        /// <param name="toolFrame">The tool frame</param>
        /// <param name="baseFrame">The used base frame</param>
        /// <returns>The updated position</returns>
        public CartesianPosition Transform(CartesianPosition originalPosition, Frame transformationFrame, Frame toolFrame, Frame baseFrame)
        {
            // A session error stops the transformation before any conversion is done.
            if (null != CurrentSession.ErrorMessage)
                throw new KinematicTransformationException(CurrentSession.ErrorMessage);

            var cartesianPosition = ConvertToICartesianPosition(originalPosition);
            var ifTrans = ConvertToIFrame(transformationFrame);
            var ifTool = ConvertToIFrame(toolFrame);
            // A null frame becomes a null kernel frame; the base frame is made as a kernel base
            // frame, the others as plain frames.
            var iBFramePlatform = ConvertToIBaseFrame(baseFrame);

            // If no translation is returned, this default position is returned unchanged.
            var result = new CartesianPosition();

            // The subclass picks the kernel method, e.g. KernelToolTransformation returns
            // TranslateInTool.
            var transformationMethod = GetTranslation(CurrentSession.Transformation);

            if (null != transformationMethod)
            {
                ICartesianPosition transformedPosition;
                try
                {
                    transformedPosition = transformationMethod(cartesianPosition, ifTrans, ifTool, iBFramePlatform);
                }
                catch (PositionTransformationException ptex)
                {
                    // Kernel errors are rethrown as KinematicTransformationException. Message id
                    // 1342 gets the work-envelope text from the resources; any other id keeps the
                    // kernel's message.
                    if (ptex.MessageId == 1342)
                        throw new KinematicTransformationException(Properties.Resources.WorkEnvelopeExceeded);
                    throw new KinematicTransformationException(ptex.Message);
                }

                // All six Cartesian values, the six E values, Status and Turn are copied from the
                // kernel result.
                result.X = transformedPosition.X;
                result.Y = transformedPosition.Y;
                result.Z = transformedPosition.Z;
                result.A = transformedPosition.A;
                result.B = transformedPosition.B;
                result.C = transformedPosition.C;

                result.E1 = transformedPosition.E1;
                result.E2 = transformedPosition.E2;
                result.E3 = transformedPosition.E3;
                result.E4 = transformedPosition.E4;
                result.E5 = transformedPosition.E5;
                result.E6 = transformedPosition.E6;

                result.Status = transformedPosition.Status;
                result.Turn = transformedPosition.Turn;
            }
            return result;
        }

        public virtual ExecutionInstruction CanTransform(CartesianPosition originalPosition, Frame transformationFrame, Frame toolFrame, Frame baseFrame)
        {
            // With a session error nothing is allowed, and the error is passed on so the editor
            // can show it.
            if (null != CurrentSession.ErrorMessage)
                return new ExecutionInstruction { Execution = ExecutionFlags.None, Error = CurrentSession.ErrorMessage };

            // A missing tool or base frame still allows edit and idle, but warns that Status and
            // Turn are not corrected.
            if (toolFrame == null || baseFrame == null)
            {
                return new ExecutionInstruction { Execution = ExecutionFlags.AllowEdit | ExecutionFlags.AllowToIdle, Warning = Common.Properties.Resources.TransformationWithoutStatusAndTurnCorrection };
            }

            return new ExecutionInstruction { Execution = ExecutionFlags.AllowEdit | ExecutionFlags.AllowToIdle };
        }



        /// <summary>
        /// Builds the kernel position with the session's KernelSystem from X, Y, Z, A, B, C, Status
        /// and Turn.
        /// </summary>
        private ICartesianPosition ConvertToICartesianPosition(CartesianPosition cartesianPosition)
        {
            var position = CurrentSession.KernelSystem.CreatePosition(cartesianPosition.X, cartesianPosition.Y, cartesianPosition.Z,
                                    cartesianPosition.A, cartesianPosition.B, cartesianPosition.C, cartesianPosition.Status, cartesianPosition.Turn);

            // E1 to E6 of the input are carried into the kernel position when they hold a value.
            if (cartesianPosition.E1.HasValue)
                position.E1 = cartesianPosition.E1.Value;
            if (cartesianPosition.E2.HasValue)
                position.E2 = cartesianPosition.E2.Value;
            if (cartesianPosition.E3.HasValue)
                position.E3 = cartesianPosition.E3.Value;
            if (cartesianPosition.E4.HasValue)
                position.E4 = cartesianPosition.E4.Value;
            if (cartesianPosition.E5.HasValue)
                position.E5 = cartesianPosition.E5.Value;
            if (cartesianPosition.E6.HasValue)
                position.E6 = cartesianPosition.E6.Value;
            return position;
        }

        /// <summary>
        /// Shared by the tool and transformation frames; only the six pose values are passed.
        /// </summary>
        private IFrame ConvertToIFrame(Frame frame)
        {
            if (null == frame)
                return null;

            var krlFrame = CurrentSession.KernelSystem.CreateFrame(frame.X, frame.Y, frame.Z, frame.A, frame.B, frame.C);
            return krlFrame;
        }

        /// <summary>
        /// Same conversion as ConvertToIFrame but made through CreateBaseFrame, since the
        /// translations take an IBaseFrame for the base.
        /// </summary>
        private IBaseFrame ConvertToIBaseFrame(Frame frame)
        {
            if (null == frame)
                return null;

            var krlFrame = CurrentSession.KernelSystem.CreateBaseFrame(frame.X, frame.Y, frame.Z, frame.A, frame.B, frame.C);
            return krlFrame;
        }
    }
}
