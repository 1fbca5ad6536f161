/*
 * Connects a MemoryValueChanged callback to one memory value's Changed event, but only while
 * IsEnabled is true. A new registration starts disabled and subscribes nothing. The handler is
 * attached when IsEnabled turns true and detached when it turns false. The callback receives the
 * memory value rather than the event sender.
 */
using System;

namespace BelneVel.KrlInterpreter.Memory.Notifications
{
	internal class MemoryValueChangedRegistration : IMemoryValueChangeRegistration, IDisposable
	{
        private readonly IMemoryValue memoryValue;
        private bool isEnabled;
		private MemoryValueChanged onChanged;

		private bool disposed;

		public MemoryValueChangedRegistration(IMemoryValue memoryValue, MemoryValueChanged onChanged)
        {
            this.memoryValue = memoryValue;
			this.onChanged = onChanged;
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
                    this.memoryValue.Changed += OnMemoryValueChanged;
                }
                else
                {
                    this.memoryValue.Changed -= OnMemoryValueChanged;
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
                    this.memoryValue.Changed -= this.OnMemoryValueChanged;
                }

                this.isEnabled = false;
                this.onChanged = null;
            }
            this.disposed = true;
        }

		private void OnMemoryValueChanged(object sender, EventArgs e)
		{
            this.onChanged?.Invoke(this.memoryValue);
		}
	}
}
