/*
 * Base for controller job results. It hands out a process-wide increasing job ID, keeps the
 * callback's output values and any error, and signals completion through a manual-reset event.
 * Subclasses call SetCompleted from their callbacks. SetCompleted sets the flag, signals the
 * event, and then runs the user callback on the thread that made the call.
 */
using System;

namespace BelneVel.KRCModel.CrossKrc
{
	public abstract class KrcAsyncResult : IAsyncResult
	{
		private static object counterLock = new object();
		private static int nextJobId = 1;
		protected object asyncState;
		protected bool endXXXCalled;

		protected KRCException exception;

		protected bool isCompleted;

		protected int jobID;

		protected object[] results;
		protected AsyncCallback userCallback;
		/// <summary>
		/// A manual-reset event stays signaled after Set, so every waiter and every later wait
		/// returns until it is Reset.
		/// </summary>
		protected System.Threading.ManualResetEvent waitHandle = new System.Threading.ManualResetEvent(false);

		protected KrcAsyncResult(AsyncCallback userCallback, object asyncState)
		{
			this.userCallback = userCallback;
			this.asyncState = asyncState;

			// The lock keeps IDs unique when results are created on several threads; the first
			// result gets 1.
			lock (counterLock)
			{
				this.jobID = nextJobId++;
			}
		}

		#region IAsyncResult Members

		public int JobID
		{
			get { return this.jobID; }
		}

		/// <summary>
		/// Gets an array containing the values of the out parameter list of the called cross function.
		/// </summary>
		public object[] Results
		{
			get { return this.results; }
		}

		object IAsyncResult.AsyncState
		{
			get { return this.asyncState; }
		}

		System.Threading.WaitHandle IAsyncResult.AsyncWaitHandle
		{
			get { return waitHandle; }
		}

		bool IAsyncResult.CompletedSynchronously
		{
			get { return false; }
		}

		bool IAsyncResult.IsCompleted
		{
			get { return this.isCompleted; }
		}

		/// <summary>
		/// True once the controller has answered.
		/// </summary>
		protected bool IsCompleted
		{
			get { return this.isCompleted; }
		}

		/// <summary>
		/// Throws an exception if an error is occured.
		/// </summary>
		public void ThrowOnError()
		{
			if (this.exception != null)
			{
				throw this.exception;
			}
		}

		#endregion

		protected void CallUserCallback()
		{
			if (userCallback != null)
			{
				userCallback(this);
			}
		}

		protected void SetCompleted(params object[] results)
		{
			this.results = results;
			this.SetCompleted();
		}

		/// <summary>
		/// The event is signaled before the user callback runs, so a user callback that calls an
		/// End method finds the job completed and does not block.
		/// </summary>
		protected void SetCompleted()
		{
			this.isCompleted = true;
			waitHandle.Set();
			this.CallUserCallback();
		}
	}
}
