/*
 * Edit handle returned by IArray.BeginEdit that can be committed or cancelled, and is IDisposable.
 */
using System;

namespace BelneVel.KrlInterpreter.Memory
{
	public interface IArrayTransaction : IDisposable
	{
		void Cancel();

		void Commit();
	}
}
