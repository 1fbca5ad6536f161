/*
 * A spline linear form that adds nothing to its SplineBaseSlin base.
 */
using BelneVel.Common.Technology.MovementBasics;

namespace BelneVel.BasisTech.InlineForms.Movement {
    public class Slin : SplineBaseSlin {
        /// <summary>
        /// Default constructor.
        /// </summary>
        public Slin() {
        }
    }
}
