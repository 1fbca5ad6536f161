/*
 * A point-to-point movement form that adds nothing to its MovementBasePtp base.
 */
using BelneVel.Common.Technology.MovementBasics;

namespace BelneVel.BasisTech.InlineForms.Movement {
    public class Ptp : MovementBasePtp {
        /// <summary>
        /// Default constructor.
        /// </summary>
        public Ptp() {
        }
    }
}
