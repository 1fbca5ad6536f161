/*
 * Forwards a memory manager's ScopeCreated event to a MemoryScopeChanged callback, passing the
 * manager in place of the event sender. Disposing unsubscribes and drops the callback, and a
 * repeated Dispose does nothing.
 */
using System;

namespace BelneVel.KrlInterpreter.Memory.Notifications
{
	internal class MemoryScopeCreatedRegistration : IDisposable
	{
        private readonly IMemoryManager memoryManager;
        private MemoryScopeChanged onCreated;

		private bool disposed;

		public MemoryScopeCreatedRegistration(IMemoryManager memoryManager, MemoryScopeChanged onCreated)
        {
            this.memoryManager = memoryManager;
            this.onCreated = onCreated;
            this.memoryManager.ScopeCreated += OnMemoryManagerScopeCreated;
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
                this.memoryManager.ScopeCreated -= this.OnMemoryManagerScopeCreated;
                // A handler call that runs after this line finds null and does nothing.
                this.onCreated = null;
            }
            this.disposed = true;
		}

		private void OnMemoryManagerScopeCreated(object sender, MemoryScopeEventArgs e)
		{
            this.onCreated?.Invoke(this.memoryManager, e);
		}
	}
}
