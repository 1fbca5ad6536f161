/*
 * Runs a given action when disposed, and at most once. Later Dispose calls return early, and the
 * action reference is dropped after it runs. A null action makes disposal do nothing.
 */
using System;

namespace BelneVel.KrlInterpreter.Memory
{
    internal class GenericDisposable : IDisposable
    {
        private bool disposed;
        private Action onDispose;

        public GenericDisposable(Action onDispose)
        {
            this.onDispose = onDispose;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposed)
            {
                return;
            }
            if (disposing)
            {
                onDispose?.Invoke();
                onDispose = null;
            }

            disposed = true;
        }
    }
}
