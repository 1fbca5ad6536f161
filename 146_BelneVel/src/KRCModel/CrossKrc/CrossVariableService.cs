/*
 * Client-side access to controller variables through two COM proxies, both created lazily under
 * the given client ID: a synchronous one for blocking calls and an asynchronous one for Begin/End
 * pairs. Each Begin method creates a CrossVariableAsyncResult and hands it to the controller as
 * the callback sink, together with its job ID. The controller's On… callback stores the results or
 * an error and signals that object. The matching End method checks the command kind, refuses a
 * second End, waits, and rethrows any stored error. SetInfo is a repeating job: StartSetInfo, then
 * GetSetInfoResult once per update, then CancelSetInfo.
 */
using System;
using System.Collections.Specialized;

using BelneVel.KRCModel.Messages;
using PrimaryInterOp.Cross3Krc;

namespace BelneVel.KRCModel.CrossKrc
{
	public class CrossVariableService : IDisposable
	{
		#region Fields

		private ICKAsyncVar2 asyncVar2;
		private bool disposed;
		private ICKSyncVar2 syncVar2;

		#endregion

		/// <summary>
		/// The client ID is passed to the factory as the client name for both proxies.
		/// </summary>
		public CrossVariableService(string clientId)
		{
			this.ClientId = clientId;
		}

		#region: Destructor
		/// <summary>
		/// Finalizer path: it only marks the instance disposed; the COM proxies are released only
		/// by Dispose().
		/// </summary>
		~CrossVariableService()
		{
			this.Dispose(false);
		}
		#endregion

		#region IDisposable Members
		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}
		#endregion


		/// <summary>
		/// Gets the client identifier.
		/// </summary>
		public string ClientId { get; private set; }

		#region Properties
		private ICKAsyncVar2 AsyncVar
		{
			get
			{
				if (this.asyncVar2 == null)
				{
					KrcServiceFactory factory = null;

					try
					{
						// A new factory is created for each proxy and released in finally; only
						// the service object is kept in the field.
						factory = (KrcServiceFactory)Activator.CreateInstance(Type.GetTypeFromCLSID(new Guid("307230E1-B48F-11D4-B053-00A0D21AFA30")));
						this.asyncVar2 = (ICKAsyncVar2)factory.GetService("WBC_KrcLib.AsyncVar", this.ClientId);
					}
					finally
					{
						if (factory != null)
						{
							System.Runtime.InteropServices.Marshal.ReleaseComObject(factory);
						}
					}
				}

				return this.asyncVar2;
			}
		}

		private ICKSyncVar2 SyncVar
		{
			get
			{
				if (this.syncVar2 == null)
				{
					KrcServiceFactory factory = null;

					try
					{
						factory = (KrcServiceFactory)Activator.CreateInstance(Type.GetTypeFromCLSID(new Guid("307230E1-B48F-11D4-B053-00A0D21AFA30")));
						this.syncVar2 = (ICKSyncVar2)factory.GetService("WBC_KrcLib.SyncVar", this.ClientId);
					}
					finally
					{
						if (factory != null)
						{
							System.Runtime.InteropServices.Marshal.ReleaseComObject(factory);
						}
					}
				}

				return this.syncVar2;
			}
		}
		#endregion

		#region Public

		#region Public->Methods

		#region Public->Methods->Asynchronous
		/// <summary>
		/// Begin methods have no COMException handling, so a failing submit throws the raw
		/// COMException and no result object is returned.
		/// </summary>
		public IAsyncResult BeginEditVar(string name, string value, AsyncCallback callback,
				object asyncState)
		{
			// The result object doubles as the callback sink: the controller reports completion
			// through its OnEditVar or OnError, identified by JobID.
			var variableAsyncResult =
					new CrossVariableAsyncResult(
							CrossVariableAsyncResult.Commands.EditVar, callback, asyncState);
			this.AsyncVar.EditVar(variableAsyncResult, variableAsyncResult.JobID, name, value);
			return variableAsyncResult;
		}

		public IAsyncResult BeginSetMultiVar(
				StringDictionary variables, AsyncCallback callback, object asyncState)
		{
			var variableAsyncResult =
					new CrossVariableAsyncResult(
							CrossVariableAsyncResult.Commands.SetMultiVar, callback, asyncState);

			// Keys and values are copied into two arrays of equal length in matching enumeration
			// order, so names[i] pairs with values[i]. StringDictionary stores its keys
			// lower-cased, so the names reach the controller in lower case.
			var names = new string[variables.Count];
			var values = new string[variables.Count];
			variables.Keys.CopyTo(names, 0);
			variables.Values.CopyTo(values, 0);

			this.AsyncVar.SetMultiVar(
					variableAsyncResult, variableAsyncResult.JobID, names, values);
			return variableAsyncResult;
		}

		public IAsyncResult BeginSetVar(string variable, string value, AsyncCallback callback,
				object asyncState)
		{
			var variableAsyncResult =
					new CrossVariableAsyncResult(
							CrossVariableAsyncResult.Commands.SetVar, callback, asyncState);
			this.AsyncVar.SetVar(variableAsyncResult, variableAsyncResult.JobID, variable, value);
			return variableAsyncResult;
		}

		public IAsyncResult BeginSetVar(
				string path, string variable, string value, AsyncCallback callback, object asyncState)
		{
			// Uses Commands.SetVar like the other overload, so EndSetVar completes both.
			var variableAsyncResult =
					new CrossVariableAsyncResult(
							CrossVariableAsyncResult.Commands.SetVar, callback, asyncState);
			this.AsyncVar.SetVarDP(
					variableAsyncResult, variableAsyncResult.JobID, path, variable, value);
			return variableAsyncResult;
		}

		public IAsyncResult BeginShowMultiVar(string[] variables, AsyncCallback callback, object asyncState)
		{
			var variableAsyncResult =
					new CrossVariableAsyncResult(
							CrossVariableAsyncResult.Commands.ShowMultiVar, callback, asyncState);
			this.AsyncVar.ShowMultiVar(variableAsyncResult, variableAsyncResult.JobID, variables);
			return variableAsyncResult;
		}

		public IAsyncResult BeginShowVar(string variable, AsyncCallback callback, object asyncState)
		{
			var variableAsyncResult =
					new CrossVariableAsyncResult(
							CrossVariableAsyncResult.Commands.ShowVar, callback, asyncState);
			this.AsyncVar.ShowVar(variableAsyncResult, variableAsyncResult.JobID, variable);
			return variableAsyncResult;
		}

		public IAsyncResult BeginShowVar(
				string path, string variable, AsyncCallback callback, object asyncState)
		{
			var variableAsyncResult =
					new CrossVariableAsyncResult(
							CrossVariableAsyncResult.Commands.ShowVar, callback, asyncState);
			this.AsyncVar.ShowVarDP(variableAsyncResult, variableAsyncResult.JobID, path, variable);
			return variableAsyncResult;
		}

		/// <summary>
		/// Cancels the controller job by its ID, then marks the result canceled and signals its
		/// handle, which releases any thread blocked in GetSetInfoResult. CheckResult throws first
		/// if the job already carries an error.
		/// </summary>
		public void CancelSetInfo(IAsyncResult asyncResult)
		{
			var variableAsyncResult =
					CrossVariableAsyncResult.CheckResult(
							CrossVariableAsyncResult.Commands.SetInfo, asyncResult);
			this.AsyncVar.Cancel(variableAsyncResult.JobID);
			variableAsyncResult.CancelResult();
		}

		#endregion

		#region Public->Methods->Synchronous
			
		public void EditVar(string name, string value)
		{
			try
			{
				this.SyncVar.EditVar(name, value);
			}
			catch (System.Runtime.InteropServices.COMException exception)
			{
				// Every synchronous method passes a COMException to ComError.Handling together
				// with the sync proxy and throws the exception it returns.
				throw ComError.Handling(this.SyncVar, exception);
			}
		}

		/// <summary>
		/// End methods return only after the controller has answered; a second End on the same
		/// result throws InvalidOperationException.
		/// </summary>
		public void EndEditVar(IAsyncResult asyncResult)
		{
			CrossVariableAsyncResult.CheckEndCommand(
					CrossVariableAsyncResult.Commands.EditVar, asyncResult);
		}

		public void EndSetMultiVar(IAsyncResult asyncResult)
		{
			CrossVariableAsyncResult.CheckEndCommand(
					CrossVariableAsyncResult.Commands.SetMultiVar, asyncResult);
		}

		public void EndSetVar(IAsyncResult asyncResult)
		{
			CrossVariableAsyncResult.CheckEndCommand(
					CrossVariableAsyncResult.Commands.SetVar, asyncResult);
		}

		public string[] EndShowMultiVar(IAsyncResult asyncResult)
		{
			CrossVariableAsyncResult.CheckEndCommand(
					CrossVariableAsyncResult.Commands.ShowMultiVar, asyncResult);
			// Results[0] is the whole string array because OnShowMultiVar wraps it in an extra
			// object[].
			return (string[])((CrossVariableAsyncResult)asyncResult).Results[0];
		}

		public string EndShowVar(IAsyncResult asyncResult)
		{
			CrossVariableAsyncResult.CheckEndCommand(
					CrossVariableAsyncResult.Commands.ShowVar, asyncResult);
			return (string)((CrossVariableAsyncResult)asyncResult).Results[0];
		}

		/// <summary>
		/// Blocks until the next SetInfo update or a cancel. On failure the job is marked canceled
		/// before the exception propagates, so later calls do not block. ResetResult then re-arms
		/// the handle, so the following call waits for a fresh update. After a cancel, ResetResult
		/// does nothing and Results keeps its last value.
		/// </summary>
		public string GetSetInfoResult(IAsyncResult asyncResult)
		{
			var variableAsyncResult =
					CrossVariableAsyncResult.CheckResult(
							CrossVariableAsyncResult.Commands.SetInfo, asyncResult);
			try
			{
				variableAsyncResult.WaitForResult();
			}
			catch
			{
				variableAsyncResult.CancelResult();
				throw;
			}
			variableAsyncResult.ResetResult();
			return (string)variableAsyncResult.Results[0];
		}


		public void SetMultiVar(StringDictionary variables)
		{
			try
			{
				var names = new string[variables.Count];
				var values = new string[variables.Count];

				variables.Keys.CopyTo(names, 0);
				variables.Values.CopyTo(values, 0);

				this.SyncVar.SetMultiVar(names, values);
			}
			catch (System.Runtime.InteropServices.COMException exception)
			{
				throw ComError.Handling(this.SyncVar, exception);
			}
		}


		public void SetVar(string variable, string value)
		{
			try
			{
				this.SyncVar.SetVar(variable, value);
			}
			catch (System.Runtime.InteropServices.COMException exception)
			{
				throw ComError.Handling(this.SyncVar, exception);
			}
		}

		public void SetVar(string path, string variable, string value)
		{
			try
			{
				this.SyncVar.SetVarDP(path, variable, value);
			}
			catch (System.Runtime.InteropServices.COMException exception)
			{
				throw ComError.Handling(this.SyncVar, exception);
			}
		}

		public string[] ShowMultiVar(string[] variables)
		{
			try
			{
				// The proxy returns an object; the cast expects a string array and throws
				// InvalidCastException otherwise.
				return (string[])this.SyncVar.ShowMultiVar(variables);
			}
			catch (System.Runtime.InteropServices.COMException exception)
			{
				throw ComError.Handling(this.SyncVar, exception);
			}
		}

		public string ShowVar(string variable)
		{
			try
			{
				return this.SyncVar.ShowVar(variable);
			}
			catch (System.Runtime.InteropServices.COMException exception)
			{
				throw ComError.Handling(this.SyncVar, exception);
			}
		}

		public string ShowVar(string path, string variable)
		{
			try
			{
				return this.SyncVar.ShowVarDP(path, variable);
			}
			catch (System.Runtime.InteropServices.COMException exception)
			{
				throw ComError.Handling(this.SyncVar, exception);
			}
		}

		#endregion

		/// <summary>
		/// Starts a repeating SetInfo job and passes minRecTime to the controller unchanged. The
		/// returned result is reused for every update: each update is read with GetSetInfoResult,
		/// and the job is ended with CancelSetInfo.
		/// </summary>
		public IAsyncResult StartSetInfo(
				string variable, int minRecTime, AsyncCallback callback, object asyncState)
		{
			var variableAsyncResult =
					new CrossVariableAsyncResult(
							CrossVariableAsyncResult.Commands.SetInfo, callback, asyncState);
			this.AsyncVar.SetInfo(variableAsyncResult, variableAsyncResult.JobID, variable, minRecTime);
			return variableAsyncResult;
		}

		public IAsyncResult StartSetInfo(
				string path, string variable, int minRecTime, AsyncCallback callback, object asyncState)
		{
			var variableAsyncResult =
					new CrossVariableAsyncResult(
							CrossVariableAsyncResult.Commands.SetInfo, callback, asyncState);
			this.AsyncVar.SetInfoDP(
					variableAsyncResult, variableAsyncResult.JobID, path, variable, minRecTime);
			return variableAsyncResult;
		}

		#endregion

		#endregion

		#region Private

		#region Private->Methods

		/// <summary>
		/// Releases both proxies only on the explicit Dispose path; the disposed flag keeps a
		/// second call from releasing them again.
		/// </summary>
		private void Dispose(bool disposing)
		{
			if (!this.disposed)
			{
				if (disposing)
				{
					if (this.syncVar2 != null)
					{
						System.Runtime.InteropServices.Marshal.ReleaseComObject(this.syncVar2);
					}

					if (this.asyncVar2 != null)
					{
						System.Runtime.InteropServices.Marshal.ReleaseComObject(this.asyncVar2);
					}
				}
			}

			this.disposed = true;
		}

		#endregion

		#endregion

		#region Private types

		/// <summary>
		/// Per-job state for one asynchronous call. It implements the controller's variable
		/// callback interfaces, so it receives its own completion. It also records which command
		/// created it, so End methods can reject a result that came from a different call.
		/// </summary>
		private class CrossVariableAsyncResult : KrcAsyncResult, ICKCallbackVar2, IKCallbackError
		{
			#region Fields
			private readonly Commands command;
			/// <summary>
			/// Set by CancelResult; it makes WaitForResult skip waiting and makes ResetResult leave
			/// the handle signaled.
			/// </summary>
			private bool isCanceled;
			#endregion

			public CrossVariableAsyncResult(
					Commands command, AsyncCallback ac, object asyncState)
					: base(ac, asyncState)
			{
				this.command = command;
			}

			#region Enums
			internal enum Commands
			{
				EditVar,
				SetInfo,
				SetMultiVar,
				SetVar,
				ShowMultiVar,
				ShowVar
			}
			#endregion

			#region Methods
			/// <summary>
			/// CheckResult runs first, so an error already stored is thrown before the End flag is
			/// set. Otherwise the flag is set and the call blocks until the callback arrives, then
			/// rethrows any error recorded meanwhile.
			/// </summary>
			internal static void CheckEndCommand(Commands command, IAsyncResult asyncResult)
			{
				var variableAsyncResult = CheckResult(command, asyncResult);

				if (variableAsyncResult.endXXXCalled)
				{
					throw new InvalidOperationException(string.Format("End{0} called multiple!", command));
				}

				variableAsyncResult.endXXXCalled = true;
				variableAsyncResult.WaitForResult();
			}

			internal static CrossVariableAsyncResult CheckResult(
					Commands command, IAsyncResult asyncResult)
			{
				// The null test can follow the cast because "as" on null just yields null. A null
				// argument gives ArgumentNullException; a foreign IAsyncResult, or one from a
				// different command, gives ArgumentException.
				var variableAsyncResult = asyncResult as CrossVariableAsyncResult;

				if (asyncResult == null)
				{
					throw new ArgumentNullException("asyncResult");
				}

				if (variableAsyncResult == null)
				{
					throw new ArgumentException("Wrong AsyncResult", "asyncResult");
				}

				if (variableAsyncResult.command != command)
				{
					throw new ArgumentException("Wrong AsyncResult", "asyncResult");
				}

				variableAsyncResult.ThrowOnError();
				return variableAsyncResult;
			}

			internal void CancelResult()
			{
				// Unlike SetCompleted, this does not call the user callback.
				this.isCompleted = true;
				this.isCanceled = true;
				waitHandle.Set();
			}

			internal void ResetResult()
			{
				if (!this.isCanceled)
				{
					// Re-arming the event lets the next SetInfo callback signal a new result.
					this.isCompleted = false;
					waitHandle.Reset();
				}
			}

			internal void WaitForResult()
			{
				// Returns at once when the job is canceled or already completed; otherwise it
				// waits without a timeout until SetCompleted or CancelResult signals.
				if (!this.isCanceled && !((IAsyncResult)this).IsCompleted)
				{
					waitHandle.WaitOne();
				}

				this.ThrowOnError();
			}

			#endregion

			#region Callbacks
			public void OnEditVar(int nID)
			{
				this.SetCompleted();
			}

			/// <summary>
			/// Called the after the SetInfo operation.
			/// </summary>
			/// <param name="nID">The job id.</param>
			/// <param name="bstrVal">The content of the SetInfo file as a string.</param>
			public void OnSetInfo(int nID, string bstrVal)
			{
				this.SetCompleted(bstrVal);
			}

			public void OnSetMultiVar(int nID)
			{
				this.SetCompleted();
			}

			public void OnSetVar(int nID)
			{
				this.SetCompleted();
			}

			/// <summary>
			/// The string array is wrapped in its own object[] so it arrives as one params element.
			/// Passed directly, array covariance would make it the params array itself, and
			/// Results[0] would be only the first string.
			/// </summary>
			public void OnShowMultiVar(int nID, object varVals)
			{
				var varValsStr = (string[])varVals;
				object[] results = new object[] { varValsStr };
				this.SetCompleted(results);
			}

			public void OnShowVar(int nID, string bstrVal)
			{
				this.SetCompleted(bstrVal);
			}

			/// <summary>
			/// Dialog notifications neither complete the job nor record anything.
			/// </summary>
			public void OnDialog(int nID, ref TKDialog pDialogData)
			{
			}

			/// <summary>
			/// The error is stored before completion, so any waiter woken by SetCompleted finds it
			/// in ThrowOnError.
			/// </summary>
			public void OnError(int nID, ref TKMessage pErrorData)
			{
				this.exception = new KRCException(new MessageDataImpl(pErrorData));
				this.SetCompleted();
			}
			#endregion
		}

		#endregion
	}
}
