/*
 * Describes one change at a set of int indices, with the current value and the new value.
 */
namespace BelneVel.KrlInterpreter.Memory
{
	public interface IChangeDescription
	{
		object CurrentValue { get; }

		int[] Indices { get; }

		object NewValue { get; }
	}
}
