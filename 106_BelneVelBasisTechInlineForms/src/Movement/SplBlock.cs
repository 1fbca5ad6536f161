/*
 * A spline block form that adds nothing to its SplineBaseSplBlock base.
 */
using BelneVel.Common.Technology.MovementBasics;

namespace BelneVel.BasisTech.InlineForms.Movement {
    public class SplBlock : SplineBaseSplBlock {
        /// <summary>
        /// Default constructor.
        /// </summary>
        public SplBlock() {
        }
    }
}
