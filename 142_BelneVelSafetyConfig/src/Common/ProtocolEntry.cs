using System;
using System.Globalization;
using System.Xml.Serialization;
using BelneVel.Common.ViewModel;

namespace BelneVel.SafetyConfig.Common
{
    /// <summary>
    /// One change log entry: a message resource key with its parameters and the time of the change.
    /// The message text is looked up in the current UI culture.
    /// </summary>
    public class ProtocolEntry : PropertyChangedNotifier, IProtocolEntry
    {
        private string message;

        public ProtocolEntry()
        {
            this.Timestamp = DateTime.Now;
        }

        public ProtocolEntry(string messageKey, params string[] messageParams)
            : this()
        {
            this.MessageKey = messageKey;
            this.MessageParams = messageParams;
            this.UpdateCultureDependentMessage();
        }

        public string MessageKey { get; set; }

        public string[] MessageParams { get; set; }

        public DateTime Timestamp { get; set; }

        [XmlIgnore]
        public string TimestampFormatted
        {
            get { return this.Timestamp.ToString("G", CultureInfo.CurrentCulture); }
        }

        [XmlIgnore]
        public string Message
        {
            get { return this.message ?? (this.message = ResourceAccess.GetMessage(this.MessageKey, this.MessageParams)); }
        }

        public void UpdateCultureDependentMessage()
        {
            this.message = ResourceAccess.GetMessage(this.MessageKey, this.MessageParams);
            this.FirePropertyChanged("Message", "TimestampFormatted");
        }
    }
}
