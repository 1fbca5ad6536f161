/*
 * Base class for the dispose pattern: Dispose and the finalizer both go through Dispose(bool),
 * which runs DisposeManagedResources only on explicit disposal and DisposeUnmanagedResources in
 * both cases; subclasses override those two empty hooks.
 */
using System;

namespace LanviTix.Utils.Disposables
{
    public class Disposable : IDisposable
    {
        private bool disposed;

        protected Disposable()
        {
            
        }
        ~Disposable()
        {
            Dispose(false);
        }

        #region IDisposable implementation

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // The disposed flag turns later calls into no-ops, so each hook runs at most once.
            if (!disposed)
            {
                if (disposing)
                {
                    DisposeManagedResources();
                }

                DisposeUnmanagedResources();
                disposed = true;
            }  
        }

        protected virtual void DisposeManagedResources()
        {
            
        }

        protected virtual void DisposeUnmanagedResources()
        {
            
        }

        #endregion

       
    }
}
