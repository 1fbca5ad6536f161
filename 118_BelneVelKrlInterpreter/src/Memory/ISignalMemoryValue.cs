/*
 * Memory value over an IArray with optional start and stop indices, also pointing at a memory
 * value.
 */
using System;

using BelneVel.Krl2.Contracts;

namespace BelneVel.KrlInterpreter.Memory
{
	public interface ISignalMemoryValue : IMemoryValue, IDisposable, IMemoryValuePointer
	{
		int? StartIndex { get; }

		int? StopIndex { get; }

		IArray Array { get; }
	}
}
