/*
 * Tracks one asynchronous variable write (SetInfo) for a named variable: the owner, the pending
 * async result, the last confirmed value, an error message and an outcome state. When the
 * controller answers, one RaiseSetInfoAnswer overload sets State to Ok or Error and, if handlers
 * are attached, delivers SetInfoAnswer or SetInfoError through SyncronizeCallback with the owner.
 * Exceptions from that dispatch are traced and not rethrown.
 */
using BelneVel.KRCModel.Messages;
using System;
using System.Diagnostics;

namespace BelneVel.KRCModel.Robot.Variables {
	/// <summary>
	/// Holds information for SetInfo-call. 
	/// Description how to use SetInfo interface, see <see cref="IKRLVariables.SetInfo"/>. 
	/// </summary>
	public class SetInfoObject {
		#region Constructors
		public SetInfoObject(object owner, string variableName) {
			if (owner == null) {
				throw new ArgumentNullException("owner");
			}
			if (String.IsNullOrEmpty(variableName)) {
				// An empty name also raises ArgumentNullException, not ArgumentException.
				throw new ArgumentNullException("variableName");
			}
			this.VariableName = variableName;
			this.Owner = owner;
			if (TraceSwitches.General.TraceVerbose) {
				Trace.WriteLine("SetInfoObject ctor: " + variableName);
			}
		}
		#endregion Constructors

		#region Fields
		internal readonly object Owner;
		internal readonly string VariableName;
		internal MessageData ErrorMessage;
		internal string LastValue;
		internal IAsyncResult SetInfoResult;
		internal SetInfoState State;
		#endregion Fields

		#region Methods
		internal event SetInfoAnswerEventHandler SetInfoAnswer;
		internal event SetInfoAnswerEventHandler SetInfoError;

		internal bool Observed {
			get {
				// True only when SetInfoAnswer has handlers; SetInfoError subscribers are not
				// counted.
				if ((this.SetInfoAnswer != null) && (this.SetInfoAnswer.GetInvocationList().GetLength(0) > 0)) {
					return true;
				}
				return false;
			}
		}

		/// <summary>
		/// State becomes Ok even with no handler, but LastValue is updated only when a handler is
		/// attached.
		/// </summary>
		internal void RaiseSetInfoAnswer(string strValue) {
			this.State = SetInfoState.Ok;
			if (this.SetInfoAnswer != null) {
				try {
					this.LastValue = strValue;
					SetInfoAnswerArgs args = new SetInfoAnswerArgs(strValue, this.VariableName);
					SyncronizeCallback.Invoke(this.Owner, this.SetInfoAnswer, args);
				} catch (Exception ex) {
					Trace.TraceError("SetInfoObject ICKCallbackVar.RaiseSetInfoAnswer {0}: {1}", this.VariableName, ex.ToString());
				}
			}
		}

		/// <summary>
		/// State becomes Error even with no handler; LastValue keeps the previous confirmed value.
		/// </summary>
		internal void RaiseSetInfoAnswer(KRCException kex) {
			this.State = SetInfoState.Error;
			if (this.SetInfoError != null) {
				try {
					SetInfoAnswerArgs args = new SetInfoAnswerArgs(kex, this.VariableName);
					SyncronizeCallback.Invoke(this.Owner, this.SetInfoError, args);
				} catch (Exception ex) {
					Trace.TraceError("SetInfoObject ICKCallbackVar.RaiseSetInfoAnswer {0}: {1}", this.VariableName, ex.ToString());
				}
			}
		}
		#endregion Methods

		#region Nested Types
		public enum SetInfoState {
			None,
			Ok,
			Error
		}
		#endregion Nested Types
	} // SetInfoObject
} // namespace BelneVel.KRCModel.Robot.Variables
