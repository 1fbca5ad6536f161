/*
 * Sends messages and dialogs to the controller through the lazily created AsyncMessage COM
 * service. Those that expect a reply are tracked in sendMessageTable under the handle the service
 * returns. The service calls back through OnConfirm and OnAnswer; each looks up the handle,
 * withdraws the entry through RemoveIntern, then marks the object confirmed or answered so its own
 * events fire. Remove withdraws a message on request in the same way. Table work happens under
 * sendMessageTable.SyncRoot with the disposed flag checked inside the lock, so once disposed, Add,
 * Remove and the callbacks return without touching the service.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace BelneVel.KRCModel.Messages
{
	/// <summary>
	/// Summary description for KRCMessageSender.
	/// </summary>
    public class KRCMessageSender : PrimaryInterOp.Cross3Krc.ICKCallbackMessage,
        PrimaryInterOp.Cross3Krc.IKCallbackError, IDisposable
    {
        PrimaryInterOp.Cross3Krc.ICKAsyncMessage asyncMessage;
        /// <summary>
        /// Maps handles to the MessageDataImpl or DialogDataImpl objects this instance sent; Event
        /// and Info messages are never added.
        /// </summary>
        Hashtable sendMessageTable = Hashtable.Synchronized(new Hashtable());
        bool disposed;
        
		public KRCMessageSender()
        {
            if (TraceSwitches.General.TraceVerbose)
                Trace.WriteLine("KRCMessageSender()");
        }

        #region ICKCallbackMessage Implementation
        void PrimaryInterOp.Cross3Krc.ICKCallbackMessage.OnAnswer(int nID, int nMessageHandle, short nAnswer)
        {
            lock (sendMessageTable.SyncRoot)
            {
                if (disposed)
                    return;
                try
                {
                    if (sendMessageTable != null && sendMessageTable.Contains(nMessageHandle))
                    {
                        // A handle that belongs to a plain message fails this cast; the
                        // InvalidCastException is traced and the callback has no effect.
                        DialogDataImpl msgd = (DialogDataImpl)(sendMessageTable[nMessageHandle]);
                        // Removing before SetAnswered means handlers find the dialog already gone
                        // from the table, and a repeated callback for the same handle finds
                        // nothing. RemoveIntern takes the same lock again, which Monitor allows on
                        // the same thread.
                        RemoveIntern(msgd);
                        msgd.SetAnswered(nAnswer);
                    }
                }
                catch (Exception ex)
                {
                    Trace.TraceError("KRCMessageSender ICKCallbackMessage.OnAnswer: {0}", ex.ToString());
                }
            }
        }

        void PrimaryInterOp.Cross3Krc.ICKCallbackMessage.OnConfirm(int nID, int nMessageHandle)
        {
            lock (sendMessageTable.SyncRoot)
            {
                if (disposed)
                    return;
                try
                {
                    if (sendMessageTable != null && sendMessageTable.Contains(nMessageHandle))
                    {
                        // Likewise, a dialog handle arriving here fails the cast to
                        // MessageDataImpl and is only traced.
                        MessageDataImpl msgd = (MessageDataImpl)(sendMessageTable[nMessageHandle]);
                        RemoveIntern(msgd);
                        msgd.SetConfirmed();
                    }
                }
                catch (Exception ex)
                {
                    Trace.TraceError("KRCMessageSender ICKCallbackMessage.OnConfirm: {0}", ex.ToString());
                }
            }
        }
        #endregion

        PrimaryInterOp.Cross3Krc.ICKAsyncMessage AsyncMessage
        {
            get {
                try
                {
                    // Created on first use and cached; returns null after Dispose or if creation
                    // failed, and calls on a null result are caught and traced by the callers'
                    // general catch blocks.
                    if (asyncMessage == null && !disposed)
                    {
                        PrimaryInterOp.Cross3Krc.KrcServiceFactory FactoryObject = new PrimaryInterOp.Cross3Krc.KrcServiceFactory();

                        asyncMessage = (PrimaryInterOp.Cross3Krc.ICKAsyncMessage)FactoryObject.GetService("WBC_KrcLib.AsyncMessage",
                            GetType().Name);
                        Marshal.ReleaseComObject(FactoryObject);
                    }
           
                }
                catch (Exception e)
                {
                    Trace.TraceError("KRCMessageSender AsyncMessage: {0}", e.ToString());
                }
                return asyncMessage;
            }
        }

        #region IKCallbackError Implementation
        /// <summary>
        /// Error callbacks reaching the sender are accepted and discarded.
        /// </summary>
        void PrimaryInterOp.Cross3Krc.IKCallbackError.OnDialog(int nID, ref PrimaryInterOp.Cross3Krc.TKDialog pDialogData)
        {}
        void PrimaryInterOp.Cross3Krc.IKCallbackError.OnError(int nID, ref PrimaryInterOp.Cross3Krc.TKMessage pErrorData)
        {}
        #endregion

        #region Dispose
        /// <summary>
        /// Once disposed is set, Add, Remove and both callbacks return without doing anything.
        /// </summary>
        public void Dispose()
        {
            if (asyncMessage != null)
            {
                Marshal.ReleaseComObject(asyncMessage);
                asyncMessage = null;
            }
            disposed = true;
        }
        #endregion


        internal MessageData Add(MessageDataImpl message)
        {
            lock (sendMessageTable.SyncRoot)
            {
                if (disposed)
                    return null;
                try
                {
                    // The returned handle is written into the message's own interop record, so
                    // Handle reflects it afterwards. If the call throws, the handle keeps its
                    // previous value, which is zero for messages built from field values.
                    message.tkMsg.nMessageHandle = AsyncMessage.AddMessage(this, message.GetHashCode(), ref message.tkMsg);
                }
                catch (Exception ex)
                {
                    Trace.TraceError("KRCMessageSender Add: {0}", ex.ToString());
                }
                // A zero handle means nothing was registered, and the message is not tracked.
                // Event and Info messages are not tracked either, so OnConfirm ignores them and
                // Remove cannot withdraw them.
                if (message.tkMsg.nMessageHandle != 0)
                {
                    if (message.Type != MessageData.MessageTypes.Event && message.Type != MessageData.MessageTypes.Info)
                        sendMessageTable.Add(message.tkMsg.nMessageHandle, message);
                }
            }
            // Returns null only when disposed; a failed send still returns the same object.
            return message;
        }

        internal DialogData Add(DialogDataImpl dialog)
        {
            lock (sendMessageTable.SyncRoot)
            {
                if (disposed)
                    return null;
                try
                {
                    // Unlike messages, the dialog is stored whatever handle comes back; a
                    // duplicate handle makes Hashtable.Add throw, and the general catch below
                    // traces it.
                    dialog.tkDialog.nMessageHandle = AsyncMessage.AddDialog(this, dialog.GetHashCode(), ref dialog.tkDialog);
                    sendMessageTable.Add(dialog.tkDialog.nMessageHandle, dialog);
                }
                catch (COMException ex)
                {
                    Exception e = ComError.Handling(AsyncMessage, ex);
                    Trace.TraceError("KRCMessageSender Add: {0}", e.ToString());
                }
                catch (Exception ex)
                {
                    Trace.TraceError("KRCMessageSender Add: {0}", ex.ToString());
                }
                // Null only when disposed; otherwise the same dialog, whether or not sending
                // worked.
                return dialog;
            }
        }

        internal void Remove(MessageData message)
        {
            lock (this)
            {
                RemoveIntern(message);
            }
        }

        void RemoveIntern(MessageData message)
        {
            lock (sendMessageTable.SyncRoot)
            {
                if (disposed)
                    return;
                // Untracked handles are ignored, so removing twice, or removing an Event or Info
                // message, makes no COM call.
                if (sendMessageTable.Contains(message.Handle))
                {
                    try
                    {
                        // The entry is removed before SubMessage is called, so even if the COM
                        // call fails the message is no longer tracked and later callbacks for it
                        // are ignored.
                        sendMessageTable.Remove(message.Handle);
                        AsyncMessage.SubMessage(this, message.GetHashCode(), message.Handle);
                    }
                    catch (COMException ex)
                    {
                        Exception e = ComError.Handling(AsyncMessage, ex);
                        Trace.TraceError("KRCMessageSender Remove: {0}", e.ToString());
                    }
                    catch (Exception ex)
                    {
                        Trace.TraceError("KRCMessageSender Remove: {0}", ex.ToString());
                    }
                }
            }
        }
    }
}
