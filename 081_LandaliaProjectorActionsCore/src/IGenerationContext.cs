/*
 * Defines a disposable store of values looked up by type or by string id, which can create child
 * contexts.
 */
using System;

namespace Landalia.Projector.ActionsCore
{
    public interface IGenerationContext : IDisposable
    {
        T Get<T>();

        void Set<T>(T value);

        void SetGlobal<T>(string id, T value);

        T Get<T>(string id);

        IGenerationContext CreateChildContext();
    }
}
