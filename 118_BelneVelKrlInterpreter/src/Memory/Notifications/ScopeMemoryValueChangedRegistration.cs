/*
 * Connects a ScopeMemoryValueChanged callback to a memory scope's MemoryValueChanged event, but
 * only while IsEnabled is true. A new registration starts disabled and subscribes nothing. The
 * handler is attached when IsEnabled turns true and detached when it turns false. The callback
 * receives the scope and the original event arguments.
 */
using System;

namespace BelneVel.KrlInterpreter.Memory.Notifications
{
	internal class ScopeMemoryValueChangedRegistration : IMemoryValueChangeRegistration, IDisposable
	{
        private readonly IMemoryScope memoryScope;
        private bool isEnabled;
        private ScopeMemoryValueChanged onMemoryValueChanged;

		private bool disposed;

		public ScopeMemoryValueChangedRegistration(IMemoryScope memoryScope, ScopeMemoryValueChanged onMemoryValueChanged)
		{
            this.memoryScope = memoryScope;
			this.onMemoryValueChanged = onMemoryValueChanged;
		}

        public bool IsEnabled
        {
            get => this.isEnabled;
            set
            {
                // Setting the current state again, or any state after disposal, is ignored, so the
                // handler is never attached twice or re-attached once disposed.
                if (value == this.isEnabled || this.disposed)
                {
                    return;
                }

                this.isEnabled = value;
                if (this.isEnabled)
                {
                    this.memoryScope.MemoryValueChanged += OnScopeMemoryValueChanged;
                }
                else
                {
                    this.memoryScope.MemoryValueChanged -= OnScopeMemoryValueChanged;
                }
            }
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
                // isEnabled mirrors whether the handler is attached, so the handler is removed
                // only when it was added.
                if (this.isEnabled)
                {
                    this.memoryScope.MemoryValueChanged -= this.OnScopeMemoryValueChanged;
                }

                this.isEnabled = false;
                this.onMemoryValueChanged = null;
            }
            this.disposed = true;
        }
        
		/// <summary>
		/// A change raised after disposal finds a null callback and does nothing.
		/// </summary>
		private void OnScopeMemoryValueChanged(object sender, ScopeMemoryValueChangedEventArgs e)
		{
            this.onMemoryValueChanged?.Invoke(this.memoryScope, e);
		}
	}
}
