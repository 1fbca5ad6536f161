/*
 * Abstract layer under MovementBase that only passes the supplied behaviour on to the base
 * constructor.
 */
using BelneVel.Common.Technology.MovementBasics.Behaviours;

namespace BelneVel.Common.Technology.MovementBasics
{
	public abstract class MovementBaseDefaults : MovementBase
	{
		protected MovementBaseDefaults(Behaviours.MovementBehaviourBase movementBehaviour) : base(movementBehaviour)
		{
		}
	}
}
