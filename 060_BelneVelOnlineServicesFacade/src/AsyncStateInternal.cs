/*
 * Bundles a caller's callback and state with an internal object. On completion, the caller
 * receives an AsyncResultInternal that shows its own state and carries the internal object as Tag.
 */
using System;

namespace BelneVel.OnlineServicesFacade
{
	internal class AsyncStateInternal
	{
		public AsyncStateInternal(AsyncCallback originalCallback, object originalState, object internalState)
		{
			OriginalCallback = originalCallback;
			OriginalState = originalState;
			InternalState = internalState;
		}

		public AsyncCallback OriginalCallback { get; }

		public object OriginalState { get; }

		public object InternalState { get; }

		internal void InvokeOriginalCallback(IAsyncResult asyncResult)
		{
			var result = new AsyncResultInternal(asyncResult, OriginalState, InternalState);
			OriginalCallback?.Invoke(result);
		}
	}
}
