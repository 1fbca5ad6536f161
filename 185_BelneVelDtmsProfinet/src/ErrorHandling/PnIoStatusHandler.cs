/*
 * Checks one ResponseError and turns a failed or untranslatable PROFINET status into a
 * ProfinetCommunicationFaultException with a localizable communication-fault message. The message
 * info object is built once in the constructor, and only its argument list is replaced before each
 * throw.
 */
using System;
using System.Collections.Generic;

using BelneVel.Dtms.Common.ErrorHandling;
using BelneVel.Dtms.Common.Xml.FDTProfinetIOCommunicationSchema;

namespace BelneVel.Dtms.Profinet.ErrorHandling
{
    internal class PNIOStatusHandler
    {
        private readonly DtmMessageInfo dtmMessageInfo;

        private readonly ResponseError profinetResponseError;

        internal PNIOStatusHandler(ResponseError responseError)
        {
            this.profinetResponseError = responseError;
            this.dtmMessageInfo = new DtmMessageInfo
            {
                MessageResource = typeof(Resources.ProfinetWrapperDtmResources).Name,
                MessageKey = "Profinet_Alarm_CommunicationFault",
                Message = string.Empty,
                MessageArguments = new List<string>()
            };
        }

        /// <summary>
        /// Returns normally only when PNIOStatus builds without error and all three raw codes are
        /// zero.
        /// </summary>
        internal void Evaluate()
        {
            PNIOStatus pnioStatus;

            try
            {
                pnioStatus = new PNIOStatus(this.profinetResponseError);
            }
            catch (Exception exception)
            {
                // Any exception from building PNIOStatus, such as an unmapped error class, becomes
                // the inner exception, with a fixed argument text.
                this.dtmMessageInfo.MessageArguments = new List<string> { "Not supported PNIOStatus!" };
                throw new ProfinetCommunicationFaultException(dtmMessageInfo, exception);
            }

            if (pnioStatus.IsCommunicationValid == false)
            {
                this.dtmMessageInfo.MessageArguments = new List<string> { pnioStatus.ToString() };
                throw new ProfinetCommunicationFaultException(dtmMessageInfo);
            }
        }
    }
}
