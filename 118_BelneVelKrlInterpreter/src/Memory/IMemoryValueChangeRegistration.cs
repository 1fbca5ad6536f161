/*
 * Disposable registration whose IsEnabled flag can be switched on and off.
 */
using System;

namespace BelneVel.KrlInterpreter.Memory
{
	public interface IMemoryValueChangeRegistration : IDisposable
	{
		bool IsEnabled { get; set; }
	}
}
