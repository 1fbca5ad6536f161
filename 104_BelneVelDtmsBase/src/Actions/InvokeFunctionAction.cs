using System;
using System.Windows.Threading;

namespace BelneVel.Dtms.Base.Actions
{
	/// <summary>
	/// Action invoking another <code>IDtmFunction</code>/<code>UserFunction`1</code> within the DTM.
	/// </summary>
    public sealed class InvokeFunctionAction : ActionBase
    {
		#region Properties
		/// <summary>
		/// Gets the function.
		/// </summary>
		public Description.UserFunction Function { get; private set; }
		#endregion Properties

		#region Construction
		/// <summary>
		/// Initializes a new instance of the <see cref="InvokeFunctionAction"/> class.
		/// </summary>
		/// <param name="owner">The owner.</param>
		/// <param name="invokeId">The invoke id.</param>
		/// <param name="function">The function.</param>
		internal InvokeFunctionAction(Base.IDtmBase owner, Guid invokeId, Description.UserFunction function)
            : base(owner, invokeId)
		{
			// The function's Id is reported as started before it runs, and this action is passed
			// to Finished when it ends.
			this.Function = function;
		}
		#endregion Construction

		/// <summary>
		/// Fulfills the action by being implemented in guests.
		/// </summary>
		/// <returns>
		///   <c>true</c> is the action is fulfilled, <c>false</c> otherwise.
		/// </returns>
		protected override bool FulfillAction()
		{
			// Marks the function as started before invoking it, so the owner's function registry
			// sees it as running during the call.
			this.Owner.Functions.Started(this.Function.Id);
			return this.Function.Invoke();
		}

		/// <summary>
		/// Starts this action on the current dispatcher.
		/// </summary>
		public override async void Start()
        {
            // Runs on the calling thread's dispatcher rather than on the thread pool, so a
            // function that creates UI gets a dispatcher thread.
            await Dispatcher.CurrentDispatcher.InvokeAsync(this.Run);
        }

		/// <summary>
		/// Called upon successful fulfillment.
		/// </summary>
		protected override void Success()
		{
			this.Owner.Functions.Finished(this, true);
		}

		/// <summary>
		/// Called if the action did not fulfill.
		/// </summary>
		protected override void Error()
		{
			this.Owner.Functions.Finished(this, false);
		}

		/// <summary>
		/// Cancels this instance.
		/// </summary>
		/// <returns>
		///   <c>true</c> if cancelled successfully, <c>false</c> otherwise.
		/// </returns>
		/// <exception cref="NotImplementedException">
		/// Always thrown by code style yet.
		/// </exception>
		public override bool Cancel()
		{
			throw new NotImplementedException();
		}
    }
}
