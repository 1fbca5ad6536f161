/*
 * A linear movement form that adds nothing to its MovementBaseLin base.
 */
using BelneVel.Common.Technology.MovementBasics;

namespace BelneVel.BasisTech.InlineForms.Movement {
    public class Lin : MovementBaseLin {
        /// <summary>
        /// Default constructor.
        /// </summary>
        public Lin() {
        }
    }
}
