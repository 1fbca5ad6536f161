/*
 * Receives controller messages and dialogs through COM callbacks, wraps each in a MessageDataImpl
 * or DialogDataImpl marked as a consumer proxy, and republishes them as internal events.
 * OnAddMessage, OnAddDialog and IKCallbackError.OnError all pass into OnAddMessageIntern. That
 * method keeps State, Quitt, Wait and Dialog entries in messageTable by handle, so OnSubMessage,
 * Confirm and AnswerDialog can find them later. Callbacks start only after InitMessagesAdvise
 * registers this object with a filter on the lazily created AdviseMessage service, and Dispose
 * unregisters and releases it. Locking messageTable.SyncRoot orders adds against removals, and
 * pendingSubTable covers a removal that arrives before its add.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Runtime.InteropServices;

using BelneVel.KRCModel;
using BelneVel.KRCModel.Messages;

namespace BelneVel.KRCModel.Messages
{
    class KRCMessageConsumer : PrimaryInterOp.Cross3Krc.ICKConsumeMessage,
        PrimaryInterOp.Cross3Krc.IKCallbackError, IDisposable
    {
        /// <summary>
        /// Holds only the message kinds that can later be removed, confirmed or answered, keyed by
        /// the handle from the interop record; Event and Info messages are never stored here.
        /// </summary>
        Hashtable messageTable = Hashtable.Synchronized(new Hashtable());
        /// <summary>
        /// Handles whose removal arrived before their add; both key and value are the handle, and
        /// the table is only read or written while messageTable.SyncRoot is held.
        /// </summary>
        Hashtable pendingSubTable = Hashtable.Synchronized(new Hashtable());
        PrimaryInterOp.Cross3Krc.ICKAdviseMessage adviseMessage;
        /// <summary>
        /// Filter last passed to Advise; zero means not registered, and Dispose and
        /// InitMessagesAdvise use that to decide whether Unadvise is needed.
        /// </summary>
        int currentAdviseFilter;
        bool disposed;

		// Methods
        public KRCMessageConsumer()
        {
            if (TraceSwitches.General.TraceVerbose)
                Trace.WriteLine("KRCMessageConsumer()");
        }
        #region ICKConsumeMessage Implementation
        void PrimaryInterOp.Cross3Krc.ICKConsumeMessage.OnAddDialog(ref PrimaryInterOp.Cross3Krc.TKDialog dialog)
        {
            // Exceptions are traced and swallowed so they never travel back across the COM
            // callback. This includes a duplicate handle rejected by messageTable.Add inside
            // OnAddMessageIntern, and in that case no event is raised.
            try
            {
                DialogDataImpl msgd = new DialogDataImpl(dialog);
                msgd.isConsumerProxy = true;
                OnAddMessageIntern(msgd);
            }
            catch (Exception ex)
            {
                Trace.TraceError("KRCMessageConsumer OnAddDialog: {0}", ex.ToString());
            }
        }

        // ICKConsumeMessage Members
        void PrimaryInterOp.Cross3Krc.ICKConsumeMessage.OnAddMessage(ref PrimaryInterOp.Cross3Krc.TKMessage message)
        {
            try
            {
                MessageDataImpl msgd = new MessageDataImpl(message);
                msgd.isConsumerProxy = true;
                OnAddMessageIntern(msgd);
            }
            catch (Exception ex)
            {
                Trace.TraceError("KRCMessageConsumer OnAddMessage: {0}", ex.ToString());
            }
        }

        void PrimaryInterOp.Cross3Krc.ICKConsumeMessage.OnSubMessage(int messageHandle)
        {
			// Taking the same lock as OnAddMessageIntern makes the lookup and the pendingSubTable
			// entry atomic with respect to an add for the same handle, so an add cannot slip in
			// between them.
			lock (messageTable.SyncRoot)
                try
			{
				// A handle that was never stored, including any Event or Info message, takes the
				// else branch and is recorded in pendingSubTable.
				if (messageTable.Contains(messageHandle))
				{
					MessageData msgd = (MessageData) messageTable[messageHandle];
					messageTable.Remove(messageHandle);

					// Only the concrete classes expose SetRemoved, which flags the object and
					// raises its own Removed event before the consumer-wide SubMessage event is
					// raised.
					if (msgd is MessageDataImpl)
						(((MessageDataImpl) msgd)).SetRemoved();
					else if (msgd is DialogDataImpl)
						(((DialogDataImpl) msgd)).SetRemoved();

					SyncronizeCallback.Invoke(this, SubMessage, new object[] {new MessageEventArgs(msgd, MessageEventTypes.Removed)});
				}
				else // Add message has not been processed yet (message will be dismissed)
					pendingSubTable[messageHandle] = messageHandle;
			}
			catch (Exception ex)
			{
				Trace.TraceError("KRCMessageConsumer ICKConsumeMessage.OnSubMessage: {0}", ex.ToString());
			}
		}
        #endregion

        /// <summary>
        /// Raised from OnAddMessageIntern with MessageEventTypes.Add, where Wait and Dialog both go
        /// to AddDialog; SubMessage is raised from OnSubMessage with Removed.
        /// </summary>
        internal event MessageEventHandler AddDialog;
        internal event MessageEventHandler AddEventMsg;
        internal event MessageEventHandler AddInfoMsg;
        internal event MessageEventHandler AddQuittMsg;
        internal event MessageEventHandler AddStateMsg;
        internal event MessageEventHandler SubMessage;
        
        #region Dispose
        public void Dispose()
		{
			// Does nothing when the service was never created; disposed then stays false, and a
			// later InitMessagesAdvise can still create and advise it.
			if (adviseMessage != null && !disposed)
			{
				disposed = true;
				if (currentAdviseFilter != 0)
				{
					// Unadvise failures are ignored so the COM reference below is still released.
					try
					{
						adviseMessage.Unadvise();
					}
					catch {}
					currentAdviseFilter = 0;
				}
				Marshal.ReleaseComObject(adviseMessage);
				adviseMessage = null;
			}
		}
        #endregion

        #region IKCallbackError Implementation
        void PrimaryInterOp.Cross3Krc.IKCallbackError.OnDialog(int nID, ref PrimaryInterOp.Cross3Krc.TKDialog pDialogData)
        {
        }

        void PrimaryInterOp.Cross3Krc.IKCallbackError.OnError(int nID, ref PrimaryInterOp.Cross3Krc.TKMessage pErrorData)
        {
            try
            {
                MessageDataImpl msgd = new MessageDataImpl(pErrorData);
                msgd.isConsumerProxy = true;
                OnAddMessageIntern(msgd);
            }
            catch (Exception ex)
            {
                Trace.TraceError("KRCMessageConsumer IKCallbackError.OnError: {0}", ex.ToString());
            }
        }
        #endregion

        PrimaryInterOp.Cross3Krc.ICKAdviseMessage AdviseMessage
        {
            get {
                try 
                {
                    // Created on first use and cached; after Dispose, or when creation failed and
                    // was traced, the getter returns null.
                    if (adviseMessage == null && !disposed)
                    {
                        if (TraceSwitches.General.TraceVerbose)
                            Trace.WriteLine("KRCMessageConsumer AdviseMessage Create Enter");

                        PrimaryInterOp.Cross3Krc.KrcServiceFactory FactoryObject = new PrimaryInterOp.Cross3Krc.KrcServiceFactory();

                        adviseMessage = (PrimaryInterOp.Cross3Krc.ICKAdviseMessage)FactoryObject.GetService("WBC_KrcLib.AdviseMessage",
                        GetType().Name);
                        // The factory is needed only for this one lookup and is released at once.
                        Marshal.ReleaseComObject(FactoryObject);

                        if (TraceSwitches.General.TraceVerbose)
                            Trace.WriteLine("KRCMessageConsumer AdviseMessage Create Leave");
                    }
                }
                catch (Exception e)
                {
                    Trace.TraceError("KRCMessageConsumer AdviseMessage: {0}", e.ToString());
                }
                return adviseMessage;
            }
        }

        internal void AnswerDialog(DialogDataImpl dialog, int answer)
        {
            // Only handles still in messageTable are answered; the dialog's hash code is passed as
            // the call ID, and answer is narrowed to short.
            if (messageTable.Contains(dialog.Handle))
                AdviseMessage.Answer(this, dialog.GetHashCode(), dialog.Handle, (short)answer);
            else
                Trace.TraceError("AnswerDialog: Dialog handle={0} is not in the table!", dialog.Handle);
        }
		
		internal void Confirm(MessageData message)
        {
            if (messageTable.Contains(message.Handle))
            {
                try
                {
                    AdviseMessage.Confirm(this, message.GetHashCode(), message.Handle);
                }
                catch (COMException ex)
                {
                    // The COMException is turned into whatever ComError.Handling returns for this
                    // service, and that is thrown to the caller.
                    throw ComError.Handling(AdviseMessage, ex);
                }
            }
            else
                Trace.TraceError("Confirm: Message handle={0} is not in the table!", message.Handle);
        }

        internal void ConfirmAll()
        {
			try
			{
				// Passes zero for both ID and handle and, unlike Confirm, does not consult
				// messageTable first.
				AdviseMessage.Confirm(this, 0, 0);
			}
			catch (COMException ex)
			{
				throw ComError.Handling(AdviseMessage, ex);
			}
        }
        internal void InitMessagesAdvise()
        {
            InitMessagesAdvise(true);
        }
        /// <summary>
        /// Re-registers only when the computed filter differs from the current one, unadvising
        /// first if a registration exists; repeated calls with the same getBuffer do nothing.
        /// </summary>
        internal void InitMessagesAdvise(bool getBuffer)
        {
            if (disposed)
                return;
            int msgFilter = CreateMsgFilter(getBuffer);
            if (currentAdviseFilter != msgFilter)
            {
                if (currentAdviseFilter != 0 && adviseMessage != null)
                    adviseMessage.Unadvise();

                currentAdviseFilter = msgFilter;
                if (currentAdviseFilter != 0)
                    AdviseMessage.Advise(this, currentAdviseFilter);
            }
        }

        int CreateMsgFilter(bool getBuffer)
        {
            // The base filter is 311; with getBuffer it becomes 311 | 4096 = 4407, so the result
            // is never zero and the first InitMessagesAdvise call always advises.
            int filter = 311;
            if (getBuffer)
                filter |= 4096;
            return filter;
        }

        void OnAddMessageIntern(MessageData msgd)
        {
			lock (messageTable.SyncRoot)
			{
				// A handle already recorded as removed uses up its pending entry, and the message
				// is dropped without any event.
				if (pendingSubTable.Contains(msgd.Handle))
					pendingSubTable.Remove(msgd.Handle); // MessageData will be dismissed
				else
					switch (msgd.Type)
					{
						// Event and Info messages are only announced, not stored.
						case MessageData.MessageTypes.Event:
							SyncronizeCallback.Invoke(this, AddEventMsg, new object[] {new MessageEventArgs(msgd, MessageEventTypes.Add)});
							break;
						case MessageData.MessageTypes.Info:
							SyncronizeCallback.Invoke(this, AddInfoMsg, new object[] {new MessageEventArgs(msgd, MessageEventTypes.Add)});
							break;
						case MessageData.MessageTypes.State:
							messageTable.Add(msgd.Handle, msgd);
							SyncronizeCallback.Invoke(this, AddStateMsg, new object[] {new MessageEventArgs(msgd, MessageEventTypes.Add)});
							break;
						case MessageData.MessageTypes.Quitt:
							messageTable.Add(msgd.Handle, msgd);
							SyncronizeCallback.Invoke(this, AddQuittMsg, new object[] {new MessageEventArgs(msgd, MessageEventTypes.Add)});
							break;
						case MessageData.MessageTypes.Wait:
						case MessageData.MessageTypes.Dialog:
							messageTable.Add(msgd.Handle, msgd);
							SyncronizeCallback.Invoke(this, AddDialog, new object[] {new MessageEventArgs(msgd, MessageEventTypes.Add)});
							break;
						default:
							Trace.TraceError("KRCMessageConsumer OnAddMessageIntern: Unkown Message Type");
							break;
					}
			}
        }
    }
}
