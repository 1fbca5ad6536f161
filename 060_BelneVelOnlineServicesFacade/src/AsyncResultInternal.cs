/*
 * Wraps an IAsyncResult so that the caller sees its own state instead of the inner one. The
 * completion members are forwarded to the original result. An extra Tag object rides along and is
 * disposed with the wrapper when it implements IDisposable. AsyncState returns innerState when it
 * is set, or the original result's state otherwise.
 */
using System;
using System.Threading;

using JetBrains.Annotations;

namespace BelneVel.OnlineServicesFacade
{
	internal class AsyncResultInternal : IAsyncResult, IDisposable
	{
		private readonly object innerState;

		private bool disposed;

		internal AsyncResultInternal([NotNull] IAsyncResult asyncResult, object tag)
			: this(asyncResult, null, tag)
		{
		}

		internal AsyncResultInternal([NotNull] IAsyncResult asyncResult, object innerState, object tag)
		{
			OriginalResult = asyncResult;
			this.innerState = innerState;
			Tag = tag;
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
			if (!disposed)
			{
				if (disposing)
				{
					(Tag as IDisposable)?.Dispose();
				}
			}
			disposed = true;
		}

		public object AsyncState => innerState ?? OriginalResult.AsyncState;

		public WaitHandle AsyncWaitHandle => OriginalResult.AsyncWaitHandle;

		public bool CompletedSynchronously => OriginalResult.CompletedSynchronously;

		public bool IsCompleted => OriginalResult.IsCompleted;

		internal IAsyncResult OriginalResult { get; }

		internal object Tag { get; }
	}
}
