/*
 * Central message service behind IMessage. The constructor stores the instance in the static
 * Instance field, which DialogDataImpl uses to reach the consumer and removal. The consumer and
 * sender are created on first use and disposed together. Add converts any MessageData into a
 * DialogDataImpl or MessageDataImpl before sending, and returns the caller's object. The Create
 * methods build these objects, and the short overloads fill in flags and the current time.
 */
namespace BelneVel.KRCModel.Messages
{
	using System;
	using System.Diagnostics;

	internal class MessageImpl : ModelElementImpl, IMessage
	{
		//statischer Zugriff
		internal static MessageImpl Instance;

		internal MessageConsumerImpl consumerImpl;
		private KRCMessageSender sender;

		public MessageImpl(ModelElementImpl parent) : base(parent)
		{
			if(TraceSwitches.General.TraceVerbose)
				Trace.WriteLine("internal class MessageImpl created!");
			Instance = this;
		}

		IMessageConsumer IMessage.Consumer
		{
			get 
			{
				if(disposed)
					return null;
				// Created on first access with this service as its parent.
				if(consumerImpl == null)
					consumerImpl = new MessageConsumerImpl(this);

				return consumerImpl;
			}
		}

		MessageData IMessage.Add( MessageData message)
		{
			if(disposed)
				return null;

			if(sender == null)
			{
				if(TraceSwitches.General.TraceVerbose)
					Trace.WriteLine("IMessage.Add CreateSender");
				// The sender is created on the first Add, and Remove relies on it existing.
				sender = new KRCMessageSender();
			}

			// Dialogs are tested first so they reach the dialog overload of sender.Add.
			if(message is DialogData)
			{
				if(message is DialogDataImpl)
					sender.Add((DialogDataImpl)message);
				else
				{
					DialogData dialog = (DialogData)message;
					// Other DialogData implementations are copied into a DialogDataImpl. The
					// copy's constructor throws unless the type is Dialog or Wait.
					DialogDataImpl impl = new DialogDataImpl(dialog.Type, dialog.Source, dialog.MessageNo, dialog.DBModuleName, dialog.DBMessage, dialog.Answers, dialog.AreAnswersDB, dialog.Parameter, dialog.AreParamsDB, dialog.DateTime);
					sender.Add(impl);
				}
			}	
			else if(message is MessageDataImpl)
				sender.Add((MessageDataImpl)message);
			else
			{
				MessageDataImpl impl = new MessageDataImpl(message.Type, message.Source, message.MessageNo, message.DBModuleName, message.DBMessage, message.Parameter, message.AreParamsDB, message.DateTime);
				sender.Add(impl);
			}
			// The original object is returned, not the copy sent to the controller.
			return message;
		}

		DialogData IMessage.CreateDialog(MessageData.MessageTypes msgtype, string source, int messageNo, 
			string dBModuleName, string dBMessage, string[] answers, bool[] dbAnswers,
			string[] parameter, bool[] dbParameter, DateTime time)
		{
			return new DialogDataImpl(msgtype, source, messageNo, dBModuleName, dBMessage, 
				answers, dbAnswers, parameter, dbParameter, time);
		}

		DialogData IMessage.CreateDialog(string source, int messageNo, string dBModuleName, 
			string dBMessage, params string[] answers)
		{
			// An answer is flagged as a database key whenever it is not empty, so {"Yes",""} gives
			// flags {true,false}.
			bool[] flags = new bool[answers.Length];
			for(int i=0; i<flags.Length; i++)
			{
				if(answers[i] != string.Empty)
					flags[i] = true;
			}
			// These dialogs carry no parameters, so both parameter arrays are empty.
			string[] parameter = new string[0];
			bool[] dbFlags     = new bool[0];
			DateTime now = DateTime.Now;

			return ( (IMessage)this).CreateDialog(MessageData.MessageTypes.Dialog, source, messageNo, dBModuleName, dBMessage, 
				answers, flags, parameter, dbFlags, now);
		}

		MessageData IMessage.CreateMessage(MessageData.MessageTypes msgtype, string source, int messageNo, 
			string dBModuleName, string dBMessage, string[] parameter, bool[] dbParameter, 
			DateTime time )
		{
			return new MessageDataImpl(msgtype, source, messageNo, dBModuleName, dBMessage, 
				parameter, dbParameter, time);
		}

		MessageData IMessage.CreateMessage(MessageData.MessageTypes msgtype, string source, int messageNo, 
			string dBModuleName, string dBMessage, params string[] parameter)
		{
			// Every parameter is flagged as literal text.
			bool[] flags = new bool[parameter.Length];
			return ((IMessage)this).CreateMessage(msgtype, source, messageNo, dBModuleName, dBMessage, 
				parameter, flags, DateTime.Now);
		}

		internal void Remove(MessageData message)
		{
			if(disposed)
				return;
			// Removal works only after an Add has created the sender; otherwise the failure is
			// traced.
			if(sender != null)
				sender.Remove(message);
			else
				Trace.TraceError("MessageImpl IMessage.Remove Failed: No sender!");
		}

		protected override void Dispose(bool disposing)
		{
			if(disposed)
				return;
			// The consumer is disposed before the sender, and both fields are nulled.
			if( disposing )
			{
				// dispose managed resources
				if(consumerImpl != null)
				{
					consumerImpl.Dispose();
					consumerImpl = null;
				}
				if(sender != null)
				{
					sender.Dispose();
					sender =null;
				}
			}		
			base.Dispose(disposing);
		}
	}
}
