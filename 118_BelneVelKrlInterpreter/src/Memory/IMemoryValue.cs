/*
 * A named, declared value held in a scope, with an attached access rule. Reads, writes and state
 * queries each take an IRequester, so every access names its caller. It raises Changed and is
 * IDisposable.
 */
using System;

using BelneVel.Krl2.Contracts;

namespace BelneVel.KrlInterpreter.Memory
{
	public interface IMemoryValue : IDisposable
	{
		event EventHandler Changed;

		IAccessRule AccessRule { get; }

		string Name { get; }

		IKrlDeclaration Declaration { get; }

		IMemoryScope Scope { get; }

		MemoryValueState GetState(IRequester requester);

		object GetValue(IRequester requester);

		T GetValue<T>(IRequester requester);

		void SetValue(object value, IRequester requester);
	}
}
