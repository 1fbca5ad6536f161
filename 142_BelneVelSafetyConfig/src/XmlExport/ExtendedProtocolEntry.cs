/*
 * Wraps an IProtocolEntry so it can also carry a localized message text. Extend builds the
 * wrapper, and WithLocalizedMessageText fills MessageText from the entry's message key and
 * parameters. Every other member reads or writes the wrapped entry directly.
 */
using System;
using BelneVel.SafetyConfig.Common;

namespace BelneVel.SafetyConfig.XmlExport
{
    public class ExtendedProtocolEntry : IProtocolEntry
    {
        private IProtocolEntry protocolEntry;

        /// <summary>
        /// Private, so Extend is the only way callers get an instance with protocolEntry set, which
        /// every delegating member relies on.
        /// </summary>
        private ExtendedProtocolEntry()
        {
        }

        public string MessageKey
        {
            get { return protocolEntry.MessageKey; }
            set { protocolEntry.MessageKey = value; }
        }

        public string[] MessageParams
        {
            get { return protocolEntry.MessageParams; }
            set { protocolEntry.MessageParams = value; }
        }

        public DateTime Timestamp
        {
            get { return protocolEntry.Timestamp; }
            set { protocolEntry.Timestamp = value; }
        }

        public string TimestampFormatted
        {
            get { return protocolEntry.TimestampFormatted; }
        }

        public void UpdateCultureDependentMessage()
        {
            protocolEntry.UpdateCultureDependentMessage();
        }

        /// <summary>
        /// Unlike the other members, this is stored on the wrapper itself and is not passed to the
        /// wrapped entry.
        /// </summary>
        public string MessageText { get; set; }

        public static ExtendedProtocolEntry Extend(IProtocolEntry protocolEntry)
        {
            if (protocolEntry == null)
            {
                throw new ArgumentNullException("protocolEntry");
            }

            return new ExtendedProtocolEntry {protocolEntry = protocolEntry};
        }

        public ExtendedProtocolEntry WithLocalizedMessageText()
        {
            // Returns this so the call can be chained straight after Extend, as LogExporter does.
            MessageText = ResourceAccess.GetMessage(MessageKey, MessageParams);
            return this;
        }
    }
}
