/*
 * Internal hook that registers an IMotionExecution with the memory side.
 */
using BelneVel.KrlInterpreter.MotionExecution;

namespace BelneVel.KrlInterpreter.Memory
{
	internal interface IMemoryMotionAccess
	{
		void RegisterMotion(IMotionExecution value);
	}
}
