namespace BelneVel.CoreUtil.ExceptionHandling
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    /// <summary>
    /// A localizable message: the key of its text in a resource table, the arguments to format it
    /// with, and where it came from.
    /// </summary>
    [Serializable]
    [DataContract]
    public class MessageInfo
    {
        public MessageInfo()
        {
        }

        public MessageInfo(ExceptionSource source, int code)
        {
            this.Source = source;
            this.Code = code;
        }

        [DataMember]
        public int Code { get; set; }

        [DataMember]
        public ExceptionSource Source { get; set; }

        [DataMember]
        public string Message { get; set; }

        [DataMember]
        public string MessageKey { get; set; }

        [DataMember]
        public string MessageResource { get; set; }

        [DataMember]
        public List<string> MessageArguments { get; set; } = new List<string>();

        [DataMember]
        public object Sender { get; set; }

        [DataMember]
        public Dictionary<string, string> ItemList { get; set; } = new Dictionary<string, string>();

        public override string ToString()
        {
            return this.Message ?? this.MessageKey;
        }
    }
}
