/*
 * Picks the kernel's TranslateInWorld and makes the base frame mandatory. Its CanTransform
 * replaces the inherited one. Without a base, nothing is allowed and "Base required" is warned; a
 * missing tool only adds the Status and Turn warning. The session error is not consulted here, so
 * Transform's own check is the one that reports it.
 */
using System;
using BelneVel.EditorsAdapter.Common.KinematicTransformation;
using BelneVel.KernelSystem;
using BelneVel.KernelSystem.Mada;
using BelneVel.KernelSystem.Math;

namespace BelneVel.EditorsAdapter.KinematicTransformation
{
    public class KernelWorldTransformation : KernelTransformation
    {
        public override ExecutionInstruction CanTransform(CartesianPosition originalPosition, Frame transformationFrame, Frame toolFrame, Frame baseFrame)
        {
            if (null == baseFrame)
                return new ExecutionInstruction { Execution = ExecutionFlags.None, Warning = "Base required" };

            if (toolFrame == null)
            {
                return new ExecutionInstruction { Execution = ExecutionFlags.AllowEdit | ExecutionFlags.AllowToIdle, Warning = Common.Properties.Resources.TransformationWithoutStatusAndTurnCorrection };
            }
            return new ExecutionInstruction { Execution = ExecutionFlags.AllowEdit | ExecutionFlags.AllowToIdle };
        }

        protected override Func<ICartesianPosition, IFrame, IFrame, IBaseFrame, ICartesianPosition> GetTranslation(KernelSystem.IPositionTransformation transformation)
        {
            return transformation.TranslateInWorld;
        }
    }
}
