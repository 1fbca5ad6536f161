/*
 * Mutable span of start and end line and column, shared by breakpoints and call stack indicators.
 */
using System;

namespace Syritia.Text
{
	internal class TextRange : ITextRange
    {
        public TextRange( Int32 startLine, Int32 startColumn, Int32 endLine, Int32 endColumn )
        {
            this.StartLine = startLine;
            this.StartColumn = startColumn;
            this.EndLine = endLine;
			this.EndColumn = endColumn;
        }

        #region ITextRange Members

        /// <summary>
        /// AdjustTextPosition writes the column setters after construction.
        /// </summary>
        public int StartLine
        {
            get;
            set;
        }

        public int StartColumn
        {
            get;
            set;
        }

        public int EndLine
        {
            get;
            set;
        }

        public int EndColumn
        {
            get;
            set;
        }

		/// <summary>
		/// Only negative values fail; zeros pass, and a start after the end is not checked.
		/// </summary>
		public bool IsValid
        {
            get
            {
                Boolean isValid = true;

                if ( this.StartLine < 0 || this.EndLine < 0 || this.StartColumn < 0 || this.EndColumn < 0 )
                {
                    isValid = false;
                }

                return isValid;
            }
        }

	    #endregion
    }
}
