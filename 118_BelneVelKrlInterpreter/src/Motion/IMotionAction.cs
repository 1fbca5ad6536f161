/*
 * Handle returned by the motion action registrations: its statement, its state and a Discard call.
 */
using BelneVel.Krl2.Contracts;

namespace BelneVel.KrlInterpreter.Motion
{
	public interface IMotionAction
	{
		IKrlNode Statement { get; }

		MotionActionState State { get; }

		void Discard();
	}
}
