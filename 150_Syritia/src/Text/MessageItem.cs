/*
 * Holds a message with an inclusive line and column span, and tests whether a caret position falls
 * inside that span.
 */
using System;

namespace Syritia.Text
{
	internal class MessageItem
	{
		private String message;
		private Int32 startLine;
        private Int32 startCol;
		private Int32 endLine;
		private Int32 endCol;

		public MessageItem( String message, Int32 startLine, Int32 startCol, Int32 endLine, Int32 endCol )
		{
			this.message = message;
			this.startLine = startLine;
			this.startCol = startCol;
			this.endLine = endLine;
			this.endCol = endCol;
		}

		public Boolean ContainsLocation( Int32 line, Int32 col )
		{
			if ( line < this.startLine ||
				 line > this.endLine )
            {
                return false;
            }

			if ( this.startLine == this.endLine )
			{
				return col >= this.startCol &&
					   col <= this.endCol;
			}

			if ( line == this.startLine )
			{
				return col >= this.startCol;
			}

			if ( line == this.endLine )
			{
				return col <= this.endCol;
			}

			// Lines strictly between the start and end lines match at any column.
			return true;
		}

		public String Message
		{
			get
			{
				return this.message;
			}
		}
	}
}
