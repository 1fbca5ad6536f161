/*
 * Forwards a memory scope's Closed event to a MemoryValueClosed callback, passing the scope
 * itself. Disposing unsubscribes and drops the callback, and a repeated Dispose does nothing.
 */
using System;

namespace BelneVel.KrlInterpreter.Memory.Notifications
{
	internal class MemoryValueClosedRegistration : IDisposable
	{
		private readonly IMemoryScope memoryScope;
        private bool disposed;
        private MemoryValueClosed onClose;

		public MemoryValueClosedRegistration(IMemoryScope memoryScope, MemoryValueClosed onClose)
		{
			this.memoryScope = memoryScope;
			this.onClose = onClose;
			this.memoryScope.Closed += OnMemoryScopeClosed;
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
                this.memoryScope.Closed -= this.OnMemoryScopeClosed;
                // A handler call that runs after this line finds null and does nothing.
                this.onClose = null;
            }
            this.disposed = true;
		}

		private void OnMemoryScopeClosed(object sender, EventArgs e)
		{
            this.onClose?.Invoke(this.memoryScope);
		}
	}
}
