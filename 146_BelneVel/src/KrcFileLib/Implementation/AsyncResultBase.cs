/*
 * Base for asynchronous operation results that also receive COM error callbacks. An error report
 * is turned into a stored KRCException, and the operation is then completed.
 */
using BelneVel.KRCModel;
using BelneVel.KRCModel.CrossKrc;
using BelneVel.KRCModel.Messages;
using PrimaryInterOp.Cross3Krc;
using System;

namespace BelneVel.KrcFileLib.Implementation
{
    internal class AsyncResultBase : KrcAsyncResult,  IKCallbackError
    {
        protected AsyncResultBase( AsyncCallback userCallback, object asyncState ) : base( userCallback, asyncState )
	    {
        }

        #region IKCallbackError Members

        /// <summary>
        /// Dialog callbacks are accepted and ignored.
        /// </summary>
        public void OnDialog(int nID, ref TKDialog pDialogData)
        {
        }

        public void OnError(int nID, ref TKMessage pErrorData)
        {
            // The exception is stored before SetCompleted, so it is already in place when
            // completion is signalled.
            this.exception = new KRCException( new MessageDataImpl( pErrorData ) );
            SetCompleted();
        }

        #endregion
    }
}
