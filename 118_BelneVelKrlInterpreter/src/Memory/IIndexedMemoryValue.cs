/*
 * Memory value that addresses an IArray through nullable indices, reports a length and also points
 * at a memory value.
 */
using System;

using BelneVel.Krl2.Contracts;

namespace BelneVel.KrlInterpreter.Memory
{
	public interface IIndexedMemoryValue : IMemoryValue, IDisposable, IMemoryValuePointer
	{
		IArray Array { get; }

		int?[] Indices { get; }

		int GetLength();
	}
}
