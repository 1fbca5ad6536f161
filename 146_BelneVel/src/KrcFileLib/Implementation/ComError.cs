/*
 * Converts a COM exception whose HRESULT is E_FAIL into a KRCException carrying the last error
 * from the sync error object; any other COM exception is returned unchanged.
 */
using PrimaryInterOp.Cross3Krc;
using System.Runtime.InteropServices;
using System;

namespace BelneVel.KrcFileLib.Implementation
{
    using BelneVel.KRCModel;
    using BelneVel.KRCModel.CrossKrc;
    using BelneVel.KRCModel.Messages;

    internal sealed class ComError
    {
        public static readonly uint E_FAIL = 0x80004005;

        internal static Exception Handling(IKSyncError err, COMException ex)
        {
            // The unsigned constant is cast to int to match ErrorCode's signed value. The message
            // text joins the module name, message number and message text.
            if (((ex.ErrorCode == ((int)E_FAIL))))
            {
                MessageData msg = new MessageDataImpl(err.GetLastError());
                return new KRCException(msg, string.Format("{0}#{1}: {2}", msg.DBModuleName, msg.MessageNo, msg.DBMessage), ex);
            }
            return ex;
        }
    }
}
