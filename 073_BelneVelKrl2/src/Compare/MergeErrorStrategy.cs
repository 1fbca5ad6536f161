/*
 * Collects parse errors during a merge, tags each one with the side being parsed and raises
 * MergeError for each. Set Side before parsing a side, since each error recorded takes its current
 * value.
 */
using System;
using System.Collections.Generic;
using BelneVel.Krl2.ErrorHandling;
using BelneVel.Krl2.Messenger;

namespace BelneVel.Krl2.Compare
{
	class MergeErrorStrategy : ErrorStrategy
	{
		public event EventHandler<MergeErrorEventArgs> MergeError;

		public MergeSide Side { get; set; }

		protected override void Handle(ErrorSource errorSource, string filePath, Message message)
		{
			this.SyntaxErrors.Add(new SyntaxError(Side, message.Line, message.Column, message.MakerLength, message.Text));

			MergeError?.Invoke(this, new MergeErrorEventArgs
			{
				Message = message.Text,
				Side=Side,
				LineInfo =new LineInfo
				{
					Line = message.Line,
					Column = message.Column
				}
			});
		}

		protected override void Handle(ErrorSource errorSource, string filePath, Exception exception)
		{
			// An exception carries no position, so line, column and length are -1 and the event's
			// LineInfo stays null.
			this.SyntaxErrors.Add(new SyntaxError(Side, -1, -1, -1, exception.Message));
			MergeError?.Invoke(this, new MergeErrorEventArgs
			{
				Message = exception.Message,
				Side = Side,
			});
		}

		/// <summary>
		/// Nothing is cleared here, so SyntaxErrors keeps entries from earlier parses.
		/// </summary>
		protected override void ResetOverride(string filePath)
		{
		}

		internal IList<SyntaxError> SyntaxErrors { get; } = new List<SyntaxError>(); 
	}
}
