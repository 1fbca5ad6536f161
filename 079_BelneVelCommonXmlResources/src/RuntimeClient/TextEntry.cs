/*
 * Holds one resolved text with its message number, message type and the index of its language
 * code. An entry counts as empty while the index is below zero, as it is by default; only SetText
 * changes the index.
 */
using BelneVel.Common.XmlResources.Base;
using BelneVel.Common.XmlResources.Model;

namespace BelneVel.Common.XmlResources.RuntimeClient
{
    public class TextEntry
    {
        string text;
        int messageNumber;
        int langCodeIndex = -1;
        MessageType messageType = MessageType.Unknown;

        internal TextEntry()
        { }

        internal bool IsEmpty
        {
            get { return langCodeIndex < 0; }
        }

        internal string Text
        {
            get { return text; }
        }

        internal int LanguageCodeIndex
        {
            get { return langCodeIndex; }
        }

        /// <summary>
        /// The index is stored before the text is transformed, so IsEmpty follows it even when
        /// TryReplaceParameters returns false. Whitespace is normalized before parameters are
        /// replaced.
        /// </summary>
        internal bool SetText(string text, int langCodeIndex)
        {
            this.langCodeIndex = langCodeIndex;
            return Helpers.TryReplaceParameters(Helpers.NormalizeWhitespaces(text), out this.text);
        }

        internal int MessageNumber
        {
            get { return messageNumber; }
            set { messageNumber = value; }
        }

        internal MessageType MessageType
        {
            get { return messageType; }
            set { messageType = value; }
        }
    }
}
