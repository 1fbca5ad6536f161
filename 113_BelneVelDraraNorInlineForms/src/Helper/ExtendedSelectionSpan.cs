using System;
using BelneVel.Common.ApplicationServices.CodeEdit;

namespace BelneVel.DraraNor.InlineForms.Helper
{
    /// <summary>
    /// Defines a span of code lines as a selected section and extends the logic
    /// by time depending parameter
    /// </summary>
    public class ExtendedSelectionSpan : LineSpan
    {
        /// <summary>
        /// Local clock time, taken when the span is wrapped.
        /// </summary>
        private DateTime creationTime; // Must be under 10 seconds after selection start

        /// <summary>
        /// Creates an extended span reference
        /// </summary>
        /// <param name="span">Empty or filled LineSpan</param>
        public ExtendedSelectionSpan(LineSpan span)
            : base(span.StartLine, span.StartColumn, span.EndLine, span.EndColumn)
        {
            // The ten-second window in IsValidTimeWindow starts at construction, not at the moment
            // of selection.
            this.creationTime = DateTime.Now;
        }

        /// <summary>
        /// Check the [10 Seconds] limit
        /// </summary>
        public bool IsValidTimeWindow
        {
            get
            {
                // Strictly less than ten seconds of local time counts as valid. A change of the
                // system clock can shorten or stretch the window.
                return (DateTime.Now - this.creationTime) < new TimeSpan(0, 0, 0, 10);
            }
        }

        /// <summary>
        /// Identifies the exact same selection
        /// </summary>
        /// <param name="currSpan">Current LineSpan</param>
        /// <returns>yes or no</returns>
        public bool IsTheSameSelection(LineSpan currSpan)
        {
            // Needs a non-null span with content, a window still open and the same first line, end
            // line, start column and end column. StartLine itself is not compared.
            return (currSpan != null &&
                   currSpan.HasContent &&
                   IsValidTimeWindow &&
                   (base.FirstLine == currSpan.FirstLine &&
                   currSpan.EndLine == base.EndLine &&
                   currSpan.StartColumn == base.StartColumn &&
                   currSpan.EndColumn == base.EndColumn));
        }
    }
}
