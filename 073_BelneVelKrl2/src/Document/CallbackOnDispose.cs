/*
 * Wraps an action so that it runs on the first Dispose only; Interlocked.Exchange clears the field
 * atomically, so repeated or concurrent Dispose calls invoke it at most once.
 */
using System;
using System.Threading;

namespace BelneVel.Krl2.Document
{
	internal sealed class CallbackOnDispose : IDisposable
	{
		private Action action;

		public CallbackOnDispose(Action action)
		{
			if (action == null)
			{
				throw new ArgumentNullException(nameof(action));
			}

			this.action = action;
		}

		public void Dispose()
		{
			var oldAction = Interlocked.Exchange(ref this.action, null);
			oldAction?.Invoke();
		}
	}
}
