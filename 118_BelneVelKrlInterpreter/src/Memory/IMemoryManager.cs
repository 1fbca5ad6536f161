/*
 * Owns the memory scopes for one KRL model. It returns the global scope and a scope per module,
 * and creates volatile function scopes with or without an argument list. It raises events when
 * scopes are created or disposed, and keeps the registered value-factory and scope-initializer
 * extensions. It is IDisposable.
 */
using System;
using System.Collections.Generic;

using BelneVel.Krl2.Contracts;

namespace BelneVel.KrlInterpreter.Memory
{
	public interface IMemoryManager : IDisposable
	{
		event EventHandler<MemoryScopeEventArgs> ScopeCreated;

		event EventHandler<MemoryScopeEventArgs> ScopeDisposed;

		IKrlModel Model { get; }

		IReadOnlyList<IMemoryValueFactoryExtension> FactoryExtensions { get; }

		IReadOnlyList<IMemoryScopeInitializer> ScopeInitializationExtensions { get; }

		IList<IMemoryScope> GetManagedScopes();

		IMemoryScope GetGlobalScope();

		IMemoryScope GetModuleScope(IKrlModule module);

		IVolatileMemoryScope CreateFunctionScope(IKrlFunction function);

		IVolatileMemoryScope CreateFunctionScope(IKrlFunction function, IList<object> arguments);

		void RegisterExtension(IMemoryValueFactoryExtension factoryExtension);

		void RegisterExtension(IMemoryScopeInitializer scopeInitializationExtension);
	}
}
