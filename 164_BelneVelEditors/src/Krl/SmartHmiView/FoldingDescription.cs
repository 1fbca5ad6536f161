/*
 * Describes a fold as a document segment between two offsets. It also holds a display text,
 * Hidden, DefaultClosed and Readonly flags, and a list of read-only sub-segments that is created
 * only when needed.
 */
using System;
using System.Collections.Generic;
using ICSharpCode.AvalonEdit.Document;


namespace BelneVel.Editors.Krl.SmartHmiView
{
    public class FoldingDescription : ISegment
    {
        #region Fields
        private IList<ISegment> readOnlySegments;
        #endregion

        #region Constructors and Destructors
        public FoldingDescription(int startOffset, int endOffset)
        {
            // Equal offsets are accepted and give a zero-length segment. The setters later do not
            // recheck the order.
            if (startOffset > endOffset)
            {
                throw new ArgumentException("'start' must be less than 'end'");
            }
            this.StartOffset = startOffset;
            this.EndOffset = endOffset;
            this.DisplayText = null;
            this.DefaultClosed = false;
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// Reading this creates the list. Check HasReadonlySegments first to avoid allocating one,
        /// since it stays false until the first read here.
        /// </summary>
        public IList<ISegment> ReadOnlySegments => this.readOnlySegments ?? (this.readOnlySegments = new List<ISegment>());

        public bool HasReadonlySegments => this.readOnlySegments != null;

        public bool Hidden { get; set; }

        public bool DefaultClosed { get; set; }

        public int EndOffset { get; set; }

        public string DisplayText { get; set; }

        public int StartOffset { get; set; }
        #endregion

        #region ISegment Members

        /// <summary>
        /// For offsets 10 to 25 the length is 15.
        /// </summary>
        int ISegment.Length => EndOffset - StartOffset;

        int ISegment.Offset => StartOffset;
        #endregion


        public bool Readonly { get; set; }
    }
}
