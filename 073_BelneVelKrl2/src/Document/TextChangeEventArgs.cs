/*
 * Event data for one text replacement: at Offset, RemovedText was replaced by InsertedText, so the
 * changed region now ends at Offset plus the length of InsertedText.
 */
using System;

namespace BelneVel.Krl2.Document
{
    /// <summary>
    /// Describes one replacement in a text.
    /// </summary>
    public class TextChangeEventArgs : EventArgs
    {
        public TextChangeEventArgs(int offset, string removedText, string insertedText)
        {
            Offset = offset;
            RemovedText = removedText;
            InsertedText = insertedText;
        }

        public int Offset { get; }

        public string RemovedText { get; }

        public string InsertedText { get; }
    }
}
