/*
 * A MovementBase whose every instance is built with its own new MovementBehaviourCirc.
 */
using BelneVel.Common.Technology.MovementBasics.Behaviours;

namespace BelneVel.Common.Technology.MovementBasics
{
	public class MovementBaseCirc : MovementBaseDefaults
    {
        public MovementBaseCirc() : base(new Behaviours.MovementBehaviourCirc())
		{
        }
    }
}
