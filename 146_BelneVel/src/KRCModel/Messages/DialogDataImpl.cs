/*
 * Represents a dialog or wait message on top of an interop TKDialog record. The public constructor
 * builds a new dialog to send, with handle 0. The internal constructor adopts a record from the
 * controller and derives the message type from it. The Answer setter forwards an answer through
 * MessageImpl.Instance.consumerImpl. SetAnswered, SetConfirmed and SetRemoved update local state
 * and raise the matching events through SyncronizeCallback.
 */
namespace BelneVel.KRCModel.Messages
{
	using System;
	using Impl = PrimaryInterOp.Cross3Krc;
	using BelneVel.KRCModel;

	public class DialogDataImpl : DialogData
	{
		/// <summary>
		/// gibt an, ob der Dialog von einem Konsumenten (ReadProxy) kommt.
		/// </summary>
		internal bool isConsumerProxy;

		/// <summary>
		/// Containerstruktur mit den Messagedaten
		/// </summary>
		internal Impl.TKDialog tkDialog;
		private bool isConfirmed;

		private bool isRemoved;

		private MessageData.MessageTypes messageType;
		/// <summary>
		/// The value -1 means no answer yet; IsAnswered compares against it.
		/// </summary>
		protected int answer = -1;

		/// <summary>
		/// Erzeugen der Klasse für das Bereitstellen neuer Dialoge (zum Producer hinzufügen)
		/// </summary>
		public DialogDataImpl(MessageData.MessageTypes msgType, string source, int messageNo, string dBModuleName,  string dBMessage, string[] answers, bool[] dbAnswers, 
			string[] parameter, bool[] dbParameter, DateTime time)
		{
			//check parameter
			if(msgType != MessageData.MessageTypes.Dialog && 
				msgType != MessageData.MessageTypes.Wait)
				throw new ArgumentOutOfRangeException("msgType", msgType, "Only dialog or wait!");
			// The type is kept separately from the record so Type returns exactly what was passed
			// in.
			messageType = msgType;
			//set params
			this.tkDialog.eDialogType  = (PrimaryInterOp.Cross3Krc.EKDialogType)MessageConvert.ItemType(msgType);
			this.tkDialog.bstrCause    = source;
			this.tkDialog.bstrDBModule = dBModuleName;
			this.tkDialog.bstrDBMessage= dBMessage;
			this.tkDialog.nMessage     = messageNo;
			this.tkDialog.varDBParams  = dbParameter;
			this.tkDialog.varParams    = parameter;
			this.tkDialog.varDBAnswers = dbAnswers;
			this.tkDialog.varAnswers   = answers;
			MessageConvert.MessageTime(time, out tkDialog.nHighTimeStamp, out tkDialog.nLowTimeStamp, out tkDialog.nBiasTimeStamp);
			// A zero handle makes CanAnswer false for a dialog built here, so setting Answer on it
			// does nothing.
			tkDialog.nMessageHandle = 0;
		}

		/// <summary>
		/// Structure comes from KRC, Messageneinträge und Dialoge.
		/// </summary>
		/// <param name="dlg"></param>
		internal DialogDataImpl(PrimaryInterOp.Cross3Krc.TKDialog dlg)
		{
			// The type is read back from the record's dialog type through the short overload of
			// ItemType.
			this.messageType = MessageConvert.ItemType((short)dlg.eDialogType);
			tkDialog = dlg;
		}

		public override int Answer
		{
			get
			{
				return answer;
			}
			set
			{
				// Assignments are ignored when the handle is 0 or an answer already exists.
				// Example: setting 2 stores and forwards 2, and a later setting of 3 is ignored,
				// so Answer stays 2.
				if(CanAnswer  && !IsAnswered)
				{
					this.answer = value;
					MessageImpl.Instance.consumerImpl.AnswerDialog(this,value);
				}
			}
		}

		public override string[] Answers
		{
			get
			{
				return (string[])tkDialog.varAnswers;
			}
		}

		public override bool[] AreAnswersDB
		{
			get
			{
				return (bool[])tkDialog.varDBAnswers;
			}
		}

		public override bool[] AreParamsDB
		{
			get
			{
				return (bool[])tkDialog.varDBParams;
			}
		}

		public override int Bias
		{
			get
			{
				return tkDialog.nBiasTimeStamp;
			}
		}

		public override bool CanAnswer
		{
			get
			{
				// Only dialogs that carry a controller handle can be answered.
				return (Handle!=0);
			}
		}

		public override DateTime DateTime
		{
			get
			{
				return MessageConvert.MessageTime(tkDialog.nHighTimeStamp, tkDialog.nLowTimeStamp, tkDialog.nBiasTimeStamp);
			}
		}

		public override string DBMessage
		{
			get
			{
				return tkDialog.bstrDBMessage;
			}
		}

		public override string DBModuleName
		{
			get
			{
				return tkDialog.bstrDBModule;
			}
		}

		public override int Handle
		{
			get
			{
				return tkDialog.nMessageHandle;
			}
		}

		public override bool IsAnswered
		{
			get
			{
				return (answer != -1);
			}
		}

		public override bool IsConsumerProxy
		{
			get
			{
				return this.isConsumerProxy;
			}
		}

		public override bool IsSourceDB
		{
			get
			{
				// The record stores this flag as an integer, and any nonzero value counts as true.
				return (tkDialog.bDBCause != 0);
			}
		}

		public override int MessageNo
		{
			get
			{
				return tkDialog.nMessage;
			}
		}

		public override string[] Parameter
		{
			get
			{
				return (string[])tkDialog.varParams;
			}
		}

		public override string Source
		{
			get
			{
				return tkDialog.bstrCause;
			}
		}

		public override MessageData.MessageTypes Type
		{
			get
			{
				return messageType;
			}
		}

		public override event MessageEventHandler Answered;
		public override event MessageEventHandler Confirmed;
		public override event MessageEventHandler Removed;

		public override void Confirm()
		{
			//nichts zu tun, Dialoge müssen automatisch zugestimmt werden!
		}

		public override void Remove()
		{
			// Removal goes through the shared MessageImpl, which hands the dialog to its sender.
			MessageImpl.Instance.Remove(this);
		}

		public override bool IsRemoved
		{
			get
			{
				return isRemoved;
			}
		}

		/// <summary>
		/// vom Konsumenten markiert. Aufgerufen von NotifyClient.
		/// </summary>
		internal void SetAnswered(int answer)
		{
			// Unlike the Answer setter, this skips the CanAnswer and IsAnswered checks and
			// overwrites any earlier answer before raising Answered.
			this.answer = answer;
			// The event delegate and a one-element argument array are passed to
			// SyncronizeCallback.Invoke rather than invoked directly.
			SyncronizeCallback.Invoke(this,Answered, new Object[] {new MessageEventArgs(this, MessageEventTypes.Answered)});
		}

		/// <summary>
		/// Vollzogen von NotifyClient
		/// </summary>
		internal void SetConfirmed()
		{
			isConfirmed = true;
			SyncronizeCallback.Invoke(this, Confirmed, new Object[] {new MessageEventArgs(this, MessageEventTypes.Confirmed)});
		}
		/// <summary>
		/// Aktualisierung gerufen von NotifyClient  (eigentlich nicht notwendig,da nie aktuell)
		/// </summary>
		internal void SetRemoved()
		{
			// The flag is set before Removed is raised, so handlers already see IsRemoved as true.
			isRemoved = true;
			SyncronizeCallback.Invoke(this, Removed, new Object[] {new MessageEventArgs(this, MessageEventTypes.Removed)});
		}
	}
}
