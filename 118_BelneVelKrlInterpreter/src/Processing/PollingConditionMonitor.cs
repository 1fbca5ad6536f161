/*
 * Waits for a boolean KRL condition by evaluating it repeatedly until it yields true, then latches
 * that result and notifies subscribers. Within this class, Wait is the only place the condition is
 * evaluated and the only place the fulfilled flag is set. Wait passes CallResolver and
 * MemoryAccess to the evaluation, so both must be assigned before it runs. Subscribers are added
 * and removed under a reader-writer lock, and each gets back an IDisposable that removes it again.
 * Dispose marks the monitor, releases the event and the lock, and drops every registration.
 */
namespace BelneVel.KrlInterpreter.Processing
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Threading;

	using BelneVel.Krl2.Contracts;
	using BelneVel.Krl2.ObjectModel;
	using BelneVel.KrlInterpreter.Memory;
	using BelneVel.KrlInterpreter.Processing;
	using BelneVel.KrlInterpreter.Processing.Evaluators;

	internal class PollingConditionMonitor : IConditionMonitor
	{
		private readonly IEvaluator evaluator;
		/// <summary>
		/// Latched flag behind IsFulfilled; it is set once the condition evaluates true, and
		/// nothing in this class resets it.
		/// </summary>
		private readonly ManualResetEventSlim isFulfilled;
		private readonly ReaderWriterLockSlim callbacksLockSlim;
		/// <summary>
		/// Holds both kinds of registration; the lock guards every add, remove, clear and snapshot
		/// of this list.
		/// </summary>
		private readonly List<CallbackRegistration> callbacks;
		private bool disposed;

		public IMemoryAccess MemoryAccess { get; set; }

		public PollingConditionMonitor(IKrlExpression condition, IEvaluator evaluator)
		{
			this.Condition = condition ?? throw new ArgumentNullException(nameof(condition));
			this.evaluator = evaluator ?? throw new ArgumentNullException(nameof(evaluator));
			this.callbacksLockSlim = new ReaderWriterLockSlim();
			this.callbacks = new List<CallbackRegistration>(2);
			this.isFulfilled = new ManualResetEventSlim(false);
		}

		~PollingConditionMonitor()
		{
			this.Dispose(false);
		}

		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}

		public IKrlExpression Condition { get; }

		public bool IsFulfilled => this.isFulfilled.IsSet;

		/// <summary>
		/// Polls with no pause between evaluations, checking cancellation before each one. A failed
		/// evaluation counts the same as false, so the loop keeps going. Cancellation returns
		/// without setting the flag or raising callbacks. Example: a condition that is false twice
		/// and then true costs three evaluations, followed by one Set and one callback pass.
		/// </summary>
		public void Wait(CancellationToken cancellationToken)
		{
			if (this.disposed)
			{
				throw new ObjectDisposedException("Monitor disposed.");
			}

			object result;
			do
			{
				if (cancellationToken.IsCancellationRequested)
				{
					return;
				}
			}
			while (!this.evaluator.CreateEvaluation(this.Condition, typeof(bool)).TryGetValue(this.CallResolver, this.MemoryAccess, Requesters.System, out result) || !(bool)result);

			// The flag is set before the callbacks run, so a callback that reads IsFulfilled sees
			// true.
			this.isFulfilled.Set();

			this.RaiseFullfilledCallbacks();
		}

		public ICallResolver CallResolver { get; set; }

		public IDisposable Register(Action callback)
			=> this.Register(callback, true);

		/// <summary>
		/// Fulfilment callbacks default to an immediate raise, which fires at once only if the
		/// condition is already fulfilled.
		/// </summary>
		public IDisposable Register(Action callback, bool immediateRaise)
			=> this.Register(callback, CallbackRegistrationType.ConditionFullfilled, immediateRaise);

		public IDisposable RegisterForChange(Action<bool> callback)
			=> this.RegisterForChange(callback, false);

		/// <summary>
		/// The wrapper reads IsFulfilled when it is invoked, so the callback gets the state at that
		/// moment rather than at registration. Change registrations are not run by
		/// RaiseFullfilledCallbacks. With immediateRaise set, they fire once right after
		/// registering.
		/// </summary>
		public IDisposable RegisterForChange(Action<bool> callback, bool immediateRaise)
		{
			if (callback == null)
			{
				throw new ArgumentNullException(nameof(callback));
			}

			return this.Register(() => callback(this.IsFulfilled), CallbackRegistrationType.Change, immediateRaise);
		}

		/// <summary>
		/// Setting disposed first makes repeated calls return early and turns later Register,
		/// RaiseFullfilledCallbacks and RemoveCallback calls into no-ops on the list.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (this.disposed)
			{
				return;
			}

			this.disposed = true;

			this.isFulfilled?.Dispose();

			try
			{
				this.callbacksLockSlim?.EnterWriteLock();
				this.callbacks?.Clear();
			}
			finally
			{
				this.callbacksLockSlim?.ExitWriteLock();
			}

			this.callbacksLockSlim?.Dispose();
		}

		private IDisposable Register(Action callback, CallbackRegistrationType registrationType, bool immediateRaise)
		{
			if (callback == null)
			{
				throw new ArgumentNullException(nameof(callback));
			}

			var registration = new CallbackRegistration(callback, this, registrationType);
			// After disposal the registration is handed back but never stored; its Dispose then
			// reaches RemoveCallback, which returns early.
			if (this.disposed)
			{
				return registration;
			}

			try
			{
				this.callbacksLockSlim.EnterWriteLock();
				this.callbacks.Add(registration);
			}
			finally
			{
				this.callbacksLockSlim.ExitWriteLock();
			}

			// The callback runs on the registering thread, after the write lock has been released.
			if (immediateRaise)
			{
				if (registrationType == CallbackRegistrationType.Change)
				{
					callback();
				}
				else if (this.IsFulfilled)
				{
					callback();
				}
			}

			return registration;
		}

		private void RaiseFullfilledCallbacks()
		{
			if (this.disposed)
			{
				return;
			}

			List<CallbackRegistration> fulfilledCallbacks;
			try
			{
				this.callbacksLockSlim.EnterReadLock();

				// Callbacks are copied under the read lock and run after it is released, so a
				// callback may register or dispose a registration.
				fulfilledCallbacks = this.callbacks.Where(c => c.RegistrationType == CallbackRegistrationType.ConditionFullfilled).ToList();
			}
			finally
			{
				this.callbacksLockSlim.ExitReadLock();
			}

			foreach (var c in fulfilledCallbacks)
			{
				c.Callback();
			}
		}

		/// <summary>
		/// Removes by reference, so disposing the same registration twice is harmless because the
		/// second Remove finds nothing.
		/// </summary>
		private void RemoveCallback(CallbackRegistration callbackRegistration)
		{
			if (this.disposed)
			{
				return;
			}

			try
			{
				this.callbacksLockSlim.EnterWriteLock();
				this.callbacks.Remove(callbackRegistration);
			}
			finally
			{
				this.callbacksLockSlim.ExitWriteLock();
			}
		}

		private enum CallbackRegistrationType
		{
			ConditionFullfilled,
			Change,
		}

		/// <summary>
		/// Handle returned to subscribers; disposing it unregisters this entry from the monitor
		/// that created it.
		/// </summary>
		private class CallbackRegistration : IDisposable
		{
			private readonly PollingConditionMonitor conditionMonitor;

			public CallbackRegistration(Action callback, PollingConditionMonitor conditionMonitor, CallbackRegistrationType registrationType)
			{
				this.conditionMonitor = conditionMonitor;
				this.Callback = callback;
				this.RegistrationType = registrationType;
			}

			public void Dispose()
			{
				this.conditionMonitor.RemoveCallback(this);
			}

			public Action Callback { get; }
			public CallbackRegistrationType RegistrationType { get; }
		}
	}
}
