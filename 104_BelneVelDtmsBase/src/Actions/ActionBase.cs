using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using BelneVel.Dtms.Base.Base;
using BelneVel.Dtms.Base.Exceptions;
using BelneVel.Dtms.Base.HelperClasses;
using BelneVel.Dtms.Base.Interfaces;

namespace BelneVel.Dtms.Base.Actions
{
	/// <summary>
	/// Base class for DTM actions
	/// </summary>
	[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1063:ImplementIDisposableCorrectly")]
	public abstract class ActionBase : IAction, IDisposable, IOwnedByDtm
	{
		#region Fields
		/// <summary>
		/// A manual-reset event that starts unset. Continue sets it to wake the
		/// waiting threads; it is never reset.
		/// </summary>
		private readonly DebugableEvent Event;
		#endregion Fields

		#region abstracts
		/// <summary>
		/// Cancels this instance.
		/// </summary>
		/// <returns><c>true</c> if cancelled successfully; otherwise <c>false</c></returns>
		public abstract bool Cancel();

		/// <summary>
		/// Called if the action did not fulfill.
		/// </summary>
		protected abstract void Error();

		/// <summary>
		/// Fulfills the action by being implemented in guests.
		/// </summary>
		/// <returns><c>true</c> is the action is fulfilled, <c>false</c> otherwise.</returns>
		protected abstract bool FulfillAction();

		/// <summary>
		/// Called upon successful fulfillment.
		/// </summary>
		protected abstract void Success();
		#endregion abstracts

		#region Construction
		/// <summary>
		/// Initializes a new instance of the <see cref="ActionBase"/> class.
		/// </summary>
		/// <param name="owner">The owner.</param>
		protected ActionBase(IDtmBase owner)
		{
			// A new Guid per action, used as the request id that links host replies back to this
			// action.
			this.Id = Guid.NewGuid();
			this.Owner = owner;
			this.Event = DebugableEvent.CreateManualResetEvent(false, string.Format("{0} {1} {2}", owner, GetType().Name, this.Id));
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ActionBase"/> class.
		/// </summary>
		/// <param name="owner">The owner.</param>
		/// <param name="id">The id.</param>
		[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
		protected ActionBase(IDtmBase owner, Guid id)
		{
			this.Id = id;
			this.Owner = owner;
			this.Event = DebugableEvent.CreateManualResetEvent(false, string.Format("{0} {1} {2}", owner, GetType().Name, this.Id));
		}
		#endregion Construction

		#region Properties
		/// <summary>
		/// Gets the Guid identifying this instance.
		/// </summary>
		public Guid Id { get; private set; }
		#endregion Properties

		#region Execution
		/// <summary>
		/// Starts this action on a background thread/task.
		/// </summary>
		public virtual async void Start()
		{
            // Runs on the thread pool. The method is async void, so the caller cannot await it,
            // and completion is reported only through ActionCompleted.
            await Task.Factory.StartNew(this.Run).ConfigureAwait(false);
		}
		#endregion Execution

		/// <summary>
		/// Gets the owning DTM
		/// </summary>
		public IDtmBase Owner
		{
			get;
			private set;
		}

		#region Implementation of IDisposable
		/// <summary>
		/// Disposes this instance.
		/// </summary>
		public virtual void Dispose()
		{
			// After Dispose, Owner is null, so Run and the callbacks must not run any more.
			this.Owner = null;
		}
		#endregion Implementation of IDisposable

		#region internal
		/// <summary>
		/// Sets the wait event.
		/// </summary>
		internal void Continue()
        {
            this.Event.Set();
        }

		/// <summary>
		/// Waits for the wait event to become set.
		/// </summary>
		/// <returns><c>true</c> if the event was set, <c>false</c> otherwise.</returns>
		internal bool Wait()
		{
			// The event is never reset, so a Continue that arrives before the wait starts is kept
			// and every thread waiting for this action's reply sees it.
			// 600000 ms is a ten-minute timeout.
			return this.Event.WaitOne(600000);
		}
		#endregion internal

		#region protected
		/// <summary>
		/// Runs this action in the background.
		/// </summary>
		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Reviewed.")]
		protected void Run()
		{
			bool success;
			try
			{
				success = this.FulfillAction();
				if (success)
				{
					this.Success();
				}
			}
			catch (FdtCallExitException)
			{
				// This exception ends the call with Error, without reporting anything to the user.
				success = false;
			}
			catch (Exception ex)
			{
                this.Owner.DtmMessageNotifier.NotifyError(ex);
				success = false;
			}
			if (!success)
			{
				try
				{
					// An exception from Error is reported and not rethrown, so ActionCompleted is
					// still reached.
					this.Error();
				}
				catch (Exception ex)
				{
					this.Owner.DtmMessageNotifier.NotifyError(ex);
				}
			}
			// Called on every path, including failure, so the owner can always release this
			// action.
			this.Owner.ActionCompleted(this);
		}
		#endregion protected
	}
}
