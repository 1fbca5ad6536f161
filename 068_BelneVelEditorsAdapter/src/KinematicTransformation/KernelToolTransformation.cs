/*
 * Picks the kernel's TranslateInTool as the translation that KernelTransformation.Transform calls;
 * all checks and conversions are inherited.
 */
using System;
using BelneVel.KernelSystem;
using BelneVel.KernelSystem.Mada;
using BelneVel.KernelSystem.Math;

namespace BelneVel.EditorsAdapter.KinematicTransformation
{
    public class KernelToolTransformation : KernelTransformation
    {
        protected override Func<ICartesianPosition, IFrame, IFrame, IBaseFrame, ICartesianPosition> GetTranslation(IPositionTransformation transformation)
        {
            return transformation.TranslateInTool;
        }
    }
}
