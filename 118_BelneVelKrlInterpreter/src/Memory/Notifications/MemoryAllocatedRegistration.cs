/*
 * Forwards a memory scope's MemoryAllocated event to a MemoryAllocated callback while the
 * registration lives, passing the scope in place of the event sender. Disposing unsubscribes and
 * drops the callback, and a repeated Dispose does nothing.
 */
using System;

namespace BelneVel.KrlInterpreter.Memory.Notifications
{
	internal class MemoryAllocatedRegistration : IDisposable
	{
        private readonly IMemoryScope memoryScope;
        private MemoryAllocated onMemoryAllocated;

		private bool disposed;

		public MemoryAllocatedRegistration(IMemoryScope memoryScope, MemoryAllocated onMemoryAllocated)
        {
            this.memoryScope = memoryScope;
            this.onMemoryAllocated = onMemoryAllocated;
            this.memoryScope.MemoryAllocated += OnMemoryScopeMemoryAllocated;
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
                this.memoryScope.MemoryAllocated -= this.OnMemoryScopeMemoryAllocated;
                // A handler call that runs after this line finds null and does nothing.
                this.onMemoryAllocated = null;
            }
            this.disposed = true;
		}

		private void OnMemoryScopeMemoryAllocated(object sender, MemoryAllocatedEventArgs e)
		{
            this.onMemoryAllocated?.Invoke(this.memoryScope, e);
		}
	}
}
