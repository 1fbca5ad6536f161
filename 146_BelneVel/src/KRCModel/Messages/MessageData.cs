/*
 * Declares the abstract message model that consumers work with, where DialogData adds answer state
 * on top of MessageData and MessageDataImpl supplies the concrete message behaviour.
 */
using System;
using BelneVel.KRCModel;

namespace BelneVel.KRCModel.Messages
{
	/// <summary>
	/// Summary description for IMessageData.
	/// </summary>
	public abstract class MessageData
	{
		/// <summary>
		/// Each kind is a single bit so kinds can be combined into masks: AllVisible is 0x1F (31)
		/// and leaves out Event, and All is 0x3F (63). These bit values are not the interop codes,
		/// which MessageConvert.ItemType maps separately.
		/// </summary>
		[Flags]
		public enum MessageTypes
		{
			Info   = 0x01,
			State  = 0x02,
			Quitt  = 0x04,
			Wait   = 0x08,
			Dialog = 0x10,
			Event  = 0x20,
			AllVisible = Info | State | Quitt | Wait | Dialog,
			All = AllVisible | Event
		}
		public object Tag;

		public abstract event MessageEventHandler Confirmed;
		public abstract event MessageEventHandler Removed;

		public abstract bool[] AreParamsDB{get;}
		public abstract int Bias{get;}
		public abstract DateTime DateTime{get;}
		public abstract string DBMessage{get;}
		public abstract string DBModuleName{get;}
		public abstract int Handle{get;}
		public abstract bool IsConsumerProxy{get;}
		public abstract bool IsSourceDB{get;}
		public abstract int MessageNo{get;}
		public abstract string[] Parameter{get;}
		public abstract string Source{get;}
		public abstract MessageTypes Type{get;}

		public abstract void Confirm();
		public abstract void Remove();
		public abstract bool IsRemoved{get;}
		/// <summary>
		/// The base implementation rejects appending; overrides such as the one in MessageDataImpl
		/// support it.
		/// </summary>
		internal virtual void AppendParamater(string parameter)
		{
			throw new NotSupportedException();
		}
	}
	public abstract class DialogData : MessageData
	{
		public abstract event MessageEventHandler Answered;

		public abstract int Answer {get;set;}
		public abstract string[] Answers{get;}
		public abstract bool[] AreAnswersDB{get;}
		public abstract bool CanAnswer{get;}
		public abstract bool IsAnswered{get;}
	}
}
