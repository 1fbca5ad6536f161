/*
 * Forwards a memory manager's ScopeDisposed event to a MemoryScopeChanged callback, passing the
 * manager in place of the event sender. Disposing unsubscribes and drops the callback, and a
 * repeated Dispose does nothing.
 */
using System;

namespace BelneVel.KrlInterpreter.Memory.Notifications
{
	internal class MemoryScopeDisposedRegistration : IDisposable
	{
        private readonly IMemoryManager memoryManager;
        private MemoryScopeChanged onDisposed;

		private bool disposed;

		public MemoryScopeDisposedRegistration(IMemoryManager memoryManager, MemoryScopeChanged onDisposed)
        {
            this.memoryManager = memoryManager;
            this.onDisposed = onDisposed;
            this.memoryManager.ScopeDisposed += OnMemoryManagerScopeDisposed;
        }

        public void Dispose()
        {
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}

        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                this.memoryManager.ScopeDisposed -= this.OnMemoryManagerScopeDisposed;
				// A handler call that runs after this line finds null and does nothing.
				this.onDisposed = null;
            }
            this.disposed = true;
		}

		private void OnMemoryManagerScopeDisposed(object sender, MemoryScopeEventArgs e)
		{
            this.onDisposed?.Invoke(this.memoryManager, e);
		}
	}
}
