/*
 * A plain-text leaf in a RichSpanSegment tree. It requires a parent span and reads its text from
 * the parent's document.
 */
using ICSharpCode.AvalonEdit.Document;
using JetBrains.Annotations;
using System;

namespace BelneVel.Editors.Controls
{
    internal class RichTextSegment : RichBaseSegment
    {
        private string text;

        public RichTextSegment([NotNull] RichSpanSegment parent, int offset, int length)
            : base(offset, length)
        {
            if (parent == null)
            {
                throw new ArgumentNullException(nameof(parent));
            }

            this.Parent = parent;
            text = null;
        }

        public RichSpanSegment Parent { get; }

        public string Text
        {
            // The text is read from the parent's Document on first access and then cached. A zero
            // or negative length gives an empty string without reading the document.
            get { return text ?? (text = Length <= 0 ? string.Empty : Parent.Document.GetText(this)); }
        }

        public override string ToString()
        {
            return Text;
        }
    }
}
