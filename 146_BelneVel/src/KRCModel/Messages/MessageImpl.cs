/*
 * Bridges the interop message record and the managed message model. MessageConvert translates
 * between interop type codes and MessageTypes, and between the split 64-bit file-time fields and
 * DateTime. MessageDataImpl stores an interop record, either received from the controller or built
 * from field values, and exposes it through the MessageData properties. It forwards Confirm and
 * Remove to the shared MessageImpl instance. Its internal setters flag the object and raise its
 * Confirmed or Removed event when the consumer or sender learns of the change.
 */
using System;
using System.Collections.Generic;

namespace BelneVel.KRCModel.Messages
{
    internal sealed class MessageConvert
    {
        public static PrimaryInterOp.Cross3Krc.TKMessage ToTKMessage(MessageData msg)
        {
            PrimaryInterOp.Cross3Krc.TKMessage result = new PrimaryInterOp.Cross3Krc.TKMessage();
            // The record built here always marks the source as not from the database, whatever
            // IsSourceDB returns.
            result.bDBCause = 0;
            result.bstrCause = msg.Source;
            result.bstrDBMessage = msg.DBMessage;
            result.bstrDBModule = msg.DBModuleName;
            // Goes through ItemType because the interop codes differ from the enum's bit values:
            // Event is 0x20 in MessageTypes but 16 on the interop side.
            result.eMessageType = (PrimaryInterOp.Cross3Krc.EKMessageType)ItemType(msg.Type);
            MessageTime(msg.DateTime, out result.nHighTimeStamp, out result.nLowTimeStamp, out result.nBiasTimeStamp);
            result.nMessage = msg.MessageNo;
            result.nMessageHandle = msg.Handle;
            result.varDBParams = msg.AreParamsDB;
            result.varParams = msg.Parameter;
            return result;
        }

		public static DateTime MessageTime(int highTime, int lowTime, int bias)
		{
			// The low half goes through uint so it is zero-extended; a lowTime of -1 becomes
			// 0xFFFFFFFF instead of setting every bit of the high half when OR-ed in. FromFileTime
			// returns local time.
			long highHalf = highTime;
			UInt32 lowHalf = (uint) lowTime;

			return DateTime.FromFileTime((highHalf << 32) | lowHalf);
		}

		public static void MessageTime(DateTime time, out int highTime, out int lowTime, out int bias)
		{
			TimeSpan offset = TimeZone.CurrentTimeZone.GetUtcOffset(time);

			// ToFileTime yields a UTC file time, whose upper and lower 32 bits are stored in two
			// ints; the lower one may come out negative.
			long file = time.ToFileTime();
			highTime = (int) (file >> 32);
			lowTime = (int) (file & 0xFFFFFFFFL);

			// The bias is minus the local UTC offset in minutes, so a zone at UTC+2 gives -120.
			bias = -(int) (offset.TotalMinutes);
		}

		public static MessageData.MessageTypes ItemType(short type)
		{
			// Unknown codes fall back to Info, so every code yields a valid type.
			switch (type)
			{
				case 16: return MessageData.MessageTypes.Event;
				case 1: return MessageData.MessageTypes.Info;
				case 2: return MessageData.MessageTypes.State;
				case 4: return MessageData.MessageTypes.Quitt;
				case 256: return MessageData.MessageTypes.Dialog;
				case 32: return MessageData.MessageTypes.Wait;
			}
			return MessageData.MessageTypes.Info;
		}

		public static short ItemType(MessageData.MessageTypes type)
		{
			// Combined masks such as AllVisible or All match no case and map to 1, the Info code.
			switch (type)
			{
				case MessageData.MessageTypes.Event: return 16;
				case MessageData.MessageTypes.Info: return 1;
				case MessageData.MessageTypes.State:  return 2;
				case MessageData.MessageTypes.Quitt: return 4;
				case MessageData.MessageTypes.Dialog: return 256;
				case MessageData.MessageTypes.Wait: return 32;
			}
			return 1;
		}
	}

	/// <summary>
	/// Summary description for MessageImpl.
	/// </summary>
	public class MessageDataImpl : MessageData
	{
		/// <summary>
		/// Set by the consumer for messages received through its callbacks; false for messages
		/// created locally.
		/// </summary>
		internal bool isConsumerProxy;
		//Arrays placed in valiant structures can not be modifed using KRC-Interface!!!
		internal PrimaryInterOp.Cross3Krc.TKMessage tkMsg;
        
		bool isConfirmed;
		bool isRemoved;
		MessageData.MessageTypes messageType;

        /// <summary>
        /// The type is computed once from the interop code and cached, so later changes to
        /// tkMsg.eMessageType do not change Type.
        /// </summary>
        public MessageDataImpl(PrimaryInterOp.Cross3Krc.TKMessage tkMsg)
		{
			messageType = MessageConvert.ItemType((short)tkMsg.eMessageType);
			this.tkMsg = tkMsg;
		}
		public MessageDataImpl(MessageTypes msgtype, string source, int messageNo, string dBModuleName, string dBMessage,
			string[] parameter, bool[] dbParameter, DateTime time)
		{
			messageType = msgtype;
			tkMsg = new PrimaryInterOp.Cross3Krc.TKMessage();
			tkMsg.eMessageType = (PrimaryInterOp.Cross3Krc.EKMessageType)MessageConvert.ItemType(msgtype);
			tkMsg.bstrCause = source;
			tkMsg.bstrDBModule = dBModuleName;
			tkMsg.bstrDBMessage = dBMessage;
			tkMsg.nMessage = messageNo;
			tkMsg.varDBParams = dbParameter;
			tkMsg.varParams = parameter;
			MessageConvert.MessageTime(time, out tkMsg.nHighTimeStamp, out tkMsg.nLowTimeStamp, out tkMsg.nBiasTimeStamp);
			// Stays zero until KRCMessageSender.Add stores the handle returned by the service.
			tkMsg.nMessageHandle = 0;
		}

		#region Events
		event MessageEventHandler confirmedEvent;
		event MessageEventHandler removedEvent;
		
		public override event MessageEventHandler Confirmed 
		{
			add{confirmedEvent += value;}
			remove{confirmedEvent -=value;}
		} 
		public override event MessageEventHandler Removed 
		{
			add{removedEvent += value;}
			remove{removedEvent -=value;}
		} 
		#endregion

		/// <summary>
		/// The casts expect the variant fields to hold bool and string arrays; other contents throw
		/// InvalidCastException.
		/// </summary>
		public override bool[] AreParamsDB { get { return (bool[]) tkMsg.varDBParams; } }
		public override int Bias { get { return tkMsg.nBiasTimeStamp; } }
		public override DateTime DateTime 
		{ 
			get 
			{ 
				return MessageConvert.MessageTime(tkMsg.nHighTimeStamp, tkMsg.nLowTimeStamp, tkMsg.nBiasTimeStamp); 
			} 
		}
		public override string DBMessage { get { return tkMsg.bstrDBMessage; } }
		public override string DBModuleName { get { return tkMsg.bstrDBModule; } }
		public override int Handle { get { return tkMsg.nMessageHandle; } }
		public override bool IsConsumerProxy { get { return isConsumerProxy; } }
		public override bool IsSourceDB { get { return tkMsg.bDBCause != 0; } }
		public override int MessageNo { get { return tkMsg.nMessage; } }
		public override string[] Parameter { get { return (string[]) tkMsg.varParams; } }
		public override string Source { get { return tkMsg.bstrCause; } }
		public override MessageTypes Type { get { return messageType; } }
		public override void Confirm()
		{
			// Confirmation goes through the consumer, which calls the service only if this handle
			// is in its table.
			MessageImpl.Instance.consumerImpl.Confirm(this);
		}
		public override void Remove()
		{
			MessageImpl.Instance.Remove(this);
		}
 
		public override bool IsRemoved { get {return this.isRemoved;}}
		internal void SetConfirmed()
		{
			isConfirmed = true;
			SyncronizeCallback.Invoke(this, confirmedEvent, new object[]{new MessageEventArgs(this, MessageEventTypes.Confirmed)});
		}
		internal void SetRemoved()
		{
			// The flag is set before the event, so IsRemoved is already true when Removed handlers
			// run.
			isRemoved = true;
			SyncronizeCallback.Invoke(this, removedEvent, new object[]{new MessageEventArgs(this,MessageEventTypes.Removed)});
		}

		internal override void AppendParamater(string parameter)
		{
			// Both arrays must be non-null, since the List constructor rejects null. Each call
			// grows both by one, appending the parameter with a database flag of true, so the two
			// stay index-aligned; new arrays replace the old ones in the record.
			List<string> ParametersList = new List<string>((string[])this.tkMsg.varParams);
			List<bool> DBParametersList = new List<bool>((bool[])this.tkMsg.varDBParams);
			ParametersList.Add(parameter);
			this.tkMsg.varParams = ParametersList.ToArray();
			DBParametersList.Add(true);
			this.tkMsg.varDBParams = DBParametersList.ToArray();
		}
	}
}
