/*
 * Wraps an Action as an IDisposable. The action runs on the first Dispose call only, the disposed
 * flag turns later calls into no-ops, and the field is nulled afterwards so the captured delegate
 * is no longer referenced.
 */
using System;

namespace BelneVel.KrlController.Extensions.ProgramInfo.Memory
{
    internal class GenericDisposable : IDisposable
    {
        #region Fields

        private bool disposed;
        private Action onDispose;

        #endregion Fields

        #region Constructors

        public GenericDisposable(Action onDispose)
        {
            this.onDispose = onDispose;
        }

        #endregion Constructors

        #region Methods

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (this.disposed)
            {
                return;
            }

            if (disposing)
            {
                this.onDispose?.Invoke();
                this.onDispose = null;
            }

            this.disposed = true;
        }

        #endregion Methods
    }
}
