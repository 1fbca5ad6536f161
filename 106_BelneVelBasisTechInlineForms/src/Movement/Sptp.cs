/*
 * A spline PTP movement form that adds nothing to its SplineBaseSptp base.
 */
using BelneVel.Common.Technology.MovementBasics;

namespace BelneVel.BasisTech.InlineForms.Movement {
    public class Sptp : SplineBaseSptp {
        /// <summary>
        /// Default constructor.
        /// </summary>
        public Sptp() {
        }
    }
}
