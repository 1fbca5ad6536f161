/*
 * Builds one motion block by registering targets, assignment and call triggers, stop-when
 * conditions and constant-velocity statements. Each registration returns a handle that accepts its
 * motion command, and the block is finished with EndRegistration or dropped with Discard.
 */
using BelneVel.KrlInterpreter.Stacks;
using BelneVel.Krl2.Contracts;

namespace BelneVel.KrlInterpreter.Motion
{
	public interface IMotionRegistration
	{
		IMotionBlock Block { get; }

		IMotionTargetRegistration RegisterTarget(IKrlNode statement, FunctionType functionType);

		IMotionTriggerRegistration RegisterAssignmentTrigger(IKrlNode trigger, Memory.IMemoryValue memoryValue, object value);

		/// <summary>
		/// Call triggers carry a priority, a call and an object array of resolved arguments, while
		/// assignment triggers carry a memory value and a value.
		/// </summary>
		IMotionTriggerRegistration RegisterCallTrigger(IKrlNode trigger, int priority, IKrlCall call, object[] resolvedCallArguments);

		IMotionStopWhenRegistration RegisterStopWhen(IKrlStopWhen stopWhen);

		IMotionConstantVelocityRegistration RegisterConstantVelocity(IKrlConstVelStatement constantVelocity);

		void EndRegistration();

		void Discard();
	}
}
