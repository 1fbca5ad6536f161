/*
 * Bit flags choosing which parts to print. Full is 31 (Name 1, Function 2, Path 4, Value 8, Scope
 * 16). FullWithoutValue is 23, and NameAndValue is 9.
 */
using System;

namespace BelneVel.KrlInterpreter.Memory
{
	[Flags]
	public enum MemoryValueStringFormat
	{
		None = 0,
		Name = 1,
		Function = 2,
		Path = 4,
		Value = 8,
		Scope = 0x10,
		NameAndValue = Value | Name,
		FullWithoutValue = Scope | Path | Function | Name,
		Full = Value | Scope | Path | Function | Name
	}
}
