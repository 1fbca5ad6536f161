/*
 * A spline movement form that adds nothing to its SplineBaseSpl base.
 */
using BelneVel.Common.Technology.MovementBasics;

namespace BelneVel.BasisTech.InlineForms.Movement {
    public class Spl : SplineBaseSpl {
        /// <summary>
        /// Default constructor.
        /// </summary>
        public Spl() {
        }
    }
}
