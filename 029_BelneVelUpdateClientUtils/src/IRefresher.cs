/*
 * Lifecycle contract for something that can be started, stopped and waited on. The generic form
 * adds a collection of items that can be added, removed or cleared.
 */
using System.Collections.Generic;
using System.Threading;
using JetBrains.Annotations;

namespace BelneVel.Update.ClientUtils
{
    public interface IRefresher<T> : IRefresher
    {
        IReadOnlyCollection<T> Items { get; }

        /// <summary>
        /// Items passed here must not be null, per the NotNull annotation.
        /// </summary>
        void AddItem([NotNull] T item);

        void RemoveItem([NotNull] T item);

        void Clear();
    }

    public interface IRefresher
    {
        void Start();

        void Stop();

        void StopAndWait();

        void Wait();

        void Wait(CancellationToken cancellationToken);
    }
}
