using System.Collections.Generic;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.Interfaces;

namespace BelneVel.Krl2.ObjectModel
{
    /// <summary>
    /// Common part of the PTP, LIN and CIRC motions: target point, blending and relative mode.
    /// </summary>
    internal abstract class MovementBase : InstructionMove, IKrlMovementStatement, IMotionBlending, IMultiElementLine
    {
        public IKrlGeometricExpression Point { get; set; }

        public IKrlNoPointOperator NoPointOperator { get; internal set; }

        /// <summary>
        /// True for the "!" form that moves without a programmed point.
        /// </summary>
        public bool NoPointSpecified => Point == null;

        public bool IsRelative { get; internal set; }

        public RelativeType RelativeDirection { get; internal set; }

        public BlendingParameters BlendingParameterFirst { get; internal set; }

        public BlendingParameters BlendingParameterSecond { get; internal set; }

        BlendingParameters IMotionBlending.FirstBlendingParameter => BlendingParameterFirst;

        BlendingParameters IMotionBlending.SecondBlendingParameter => BlendingParameterSecond;

        public virtual IEnumerable<IKrlGeometricExpression> GetPoints()
        {
            if (Point != null)
                yield return Point;
        }

        public abstract IEnumerable<IKrlNode> GetElements();
    }
}
