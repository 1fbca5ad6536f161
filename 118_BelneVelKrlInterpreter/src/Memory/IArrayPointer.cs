/*
 * An IArray that also exposes another IArray as OriginalArray.
 */
using System.Collections;

namespace BelneVel.KrlInterpreter.Memory
{
	public interface IArrayPointer : IArray, ICollection, IEnumerable
	{
		IArray OriginalArray { get; }
	}
}
