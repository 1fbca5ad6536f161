/*
 * A PTP spline-block form that adds nothing to its SplineBasePtpSplBlock base.
 */
using BelneVel.Common.Technology.MovementBasics;

namespace BelneVel.BasisTech.InlineForms.Movement {
    public class PtpSplBlock : SplineBasePtpSplBlock {
        /// <summary>
        /// Default constructor.
        /// </summary>
        public PtpSplBlock() {
        }
    }
}
