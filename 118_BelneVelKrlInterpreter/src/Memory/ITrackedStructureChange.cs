/*
 * One tracked change: the full name of what changed and its new value.
 */
namespace BelneVel.KrlInterpreter.Memory
{
	public interface ITrackedStructureChange
	{
		string FullName { get; }

		object NewValue { get; }
	}
}
