/*
 * A spline circular form that adds nothing to its SplineBaseScirc base.
 */
using BelneVel.Common.Technology.MovementBasics;

namespace BelneVel.BasisTech.InlineForms.Movement {
    public class Scirc : SplineBaseScirc {
        /// <summary>
        /// Default constructor.
        /// </summary>
        public Scirc() {
        }
    }
}
