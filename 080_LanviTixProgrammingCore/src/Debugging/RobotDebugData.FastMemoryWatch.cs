/*
 * Subscribes to one named memory variable and runs a callback on every change, while serving its
 * current value to the owning RobotDebugData.
 */
using System;
using BelneVel.KrlInterpreter;
using BelneVel.KrlInterpreter.Memory;

namespace LanviTix.ProgrammingCore.Debugging
{
	internal partial class RobotDebugData
	{
		private sealed class FastMemoryWatch : IDisposable
		{
			#region Private Fields
			private readonly IMemoryValue memoryValue;
			private readonly Action onChange;

			private bool disposed;
			#endregion

			#region Public Constructors

			public FastMemoryWatch(IMemoryScope scope, string name, Action onChange)
			{
				// A name that is not found leaves the watch inert: there is no subscription,
				// GetValue returns the default, and Dispose detaches nothing.
				if (!scope.TryGet(name, out IMemoryValue memoryValue))
					return;
				
				this.memoryValue = memoryValue;
				this.onChange = onChange;

				// These aren't weak handlers. The owner must dispose of us.
				this.memoryValue.Changed += OnMemoryValueChanged;
			}

			#endregion

			#region Public Methods

			public void Dispose()
			{
				Dispose(true);
			}

			public T GetValue<T>(T defaultValue)
			{
				// Reads the value on each call rather than caching it, using the System requester.
				return memoryValue == null ? defaultValue : memoryValue.GetValue<T>(Requesters.System);
			}

			#endregion

			#region Private Methods

			private void Dispose(bool disposing)
			{
				// Repeated calls do nothing.
				if (disposed) 
					return;
				
				if (disposing && memoryValue != null)
				{
					memoryValue.Changed -= OnMemoryValueChanged;
				}

				disposed = true;
			}

			private void OnMemoryValueChanged(object sender, EventArgs e)
			{
				onChange?.Invoke();
			}

			#endregion
		}
	}
}
