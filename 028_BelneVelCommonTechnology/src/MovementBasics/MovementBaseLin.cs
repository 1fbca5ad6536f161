/*
 * A MovementBase whose every instance receives its own new MovementBehaviourLin.
 */
using BelneVel.Common.Technology.MovementBasics.Behaviours;

namespace BelneVel.Common.Technology.MovementBasics
{
	public class MovementBaseLin : MovementBaseDefaults
    {
		public MovementBaseLin() : base(new Behaviours.MovementBehaviourLin())
		{
        }
    }
}
