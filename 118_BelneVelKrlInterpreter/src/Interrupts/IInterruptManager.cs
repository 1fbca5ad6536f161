/*
 * Exposes the interrupts as a read-only dictionary with int keys.
 */
using System.Collections.Generic;

namespace BelneVel.KrlInterpreter.Interrupts
{
	public interface IInterruptManager
	{
		IReadOnlyDictionary<int, IInterrupt> Interrupts { get; }
	}
}
