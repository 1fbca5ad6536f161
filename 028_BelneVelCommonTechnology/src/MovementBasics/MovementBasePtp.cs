/*
 * A MovementBase whose every instance receives its own new MovementBehaviourPtp.
 */
using BelneVel.Common.Technology.MovementBasics.Behaviours;

namespace BelneVel.Common.Technology.MovementBasics
{
	public class MovementBasePtp : MovementBaseDefaults
    {
        public MovementBasePtp() : base (new Behaviours.MovementBehaviourPtp())
		{
		}
    }
}
