/*
 * Picks the kernel's TranslateInBase as the translation that KernelTransformation.Transform calls;
 * all checks and conversions are inherited.
 */
using System;
using BelneVel.KernelSystem;
using BelneVel.KernelSystem.Mada;
using BelneVel.KernelSystem.Math;

namespace BelneVel.EditorsAdapter.KinematicTransformation
{
    public class KernelBaseTransformation : KernelTransformation
    {
       
        protected override Func<ICartesianPosition, IFrame, IFrame, IBaseFrame, ICartesianPosition> GetTranslation(IPositionTransformation transformation)
        {
            return transformation.TranslateInBase;
        }
    }
}
