using System;

namespace BelneVel.KrlInterpreter.Memory
{
	/// <summary>
	/// A memory scope of a function call that is closed when it is disposed.
	/// </summary>
	public interface IVolatileMemoryScope : IMemoryScope, IDisposable
	{
	}
}
