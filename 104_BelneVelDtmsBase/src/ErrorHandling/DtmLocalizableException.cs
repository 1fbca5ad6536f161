namespace BelneVel.Dtms.Base.ErrorHandling
{
    using System;

    using BelneVel.Dtms.Common.ErrorHandling;

    /// <summary>
    /// A DTM exception whose text is looked up by the UI from the message information it carries.
    /// </summary>
    [Serializable]
    public class DtmLocalizableException : Exception
    {
        public DtmLocalizableException(DtmMessageInfo messageInfo)
            : base(messageInfo.MessageKey)
        {
            this.MessageInfo = messageInfo;
        }

        public DtmMessageInfo MessageInfo { get; private set; }
    }
}
