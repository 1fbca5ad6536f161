/*
 * Base for mediators that link a source service to a target service: it holds both as required,
 * non-null references and provides the dispose pattern, with a virtual Dispose(bool) that
 * subclasses override to detach their handlers.
 */
using System;
using JetBrains.Annotations;

namespace BelneVel.EditorsAdapter.Mediators
{
    public abstract class ServiceEventMediatorGeneric<T, K> : ServiceEventMediator, IDisposable
        where T : class
        where K : class
    {
        private readonly T source;
        private readonly K target;

        protected ServiceEventMediatorGeneric([NotNull]T source, [NotNull]K target)
        {
            // Either null argument throws ArgumentNullException, so Source and Target are never
            // null in subclasses.
            if (source == null)
            {
                throw new ArgumentNullException(nameof(source));
            }

            if (target == null)
            {
                throw new ArgumentNullException(nameof(target));
            }

            this.source = source;
            this.target = target;
        }

        public void Dispose()
        {
            // Runs the subclass cleanup with disposing true, then stops the GC from calling a
            // finalizer.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected T Source => this.source;

        protected K Target => this.target;

        /// <summary>
        /// Does nothing here; subclasses override it.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
        }
    }
}
