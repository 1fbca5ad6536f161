/*
 * Memory value for one named component of an IStructure, also pointing at a memory value.
 */
using System;

using BelneVel.Krl2.Contracts;

namespace BelneVel.KrlInterpreter.Memory
{
	public interface IMemberMemoryValue : IMemoryValue, IDisposable, IMemoryValuePointer
	{
		string ComponentName { get; }

		IStructure Structure { get; }
	}
}
