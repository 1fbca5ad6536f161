/*
 * Keeps a stack of open block kinds and turns its depth into a whitespace prefix that can be
 * written over a line's leading whitespace. IncreaseIndent pushes a kind and DecreaseIndent pops
 * by kind-specific rules; both then rebuild CurrentIndentationString, which SetIndent(line) writes
 * into the document. SetIndent with an explicit count bypasses the stack.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using ICSharpCode.AvalonEdit.Document;
using JetBrains.Annotations;
using BelneVel.Krl2;

namespace BelneVel.Editors.Krl
{
	/// <summary>
	/// Handles Indenting of a document
	/// </summary>
	internal class IndentationHandler
	{
		private readonly TextDocument document;

		/// <summary>
		/// Acts as a stack
		/// </summary>
		private readonly List<IndentationType> currentIndentationStack;

		public IndentationHandler([NotNull] TextDocument document, [NotNull] string indentString)
		{
			this.document = document ?? throw new ArgumentNullException("document");
			IndentString = indentString ?? throw new ArgumentNullException("indentString");
			CurrentIndentationString = string.Empty;
			currentIndentationStack = new List<IndentationType>();
		}

		/// <summary>
		/// The string that will be used to indent one level
		/// </summary>
		public string IndentString { get; }

		/// <summary>
		/// The current total indentation count
		/// </summary>
		public int CurrentIndentationCount => currentIndentationStack.Count;

		/// <summary>
		/// The total resulting indentation string
		/// </summary>
		public string CurrentIndentationString { get; private set; }

		/// <summary>
		/// The list of stack that contribute to the indentation
		/// </summary>
		public IReadOnlyList<IndentationType> CurrentIndentationStack => currentIndentationStack;

		/// <summary>
		/// The type that was the latest increase
		/// </summary>
		public IndentationType CurrentIndentationType => CurrentIndentationStack.LastOrDefault();

		public void IncreaseIndent(IndentationType indentationType)
		{
			currentIndentationStack.Add(indentationType);
			RecalculateCurrentString();
		}

		/// <summary>
		/// Pops are conditional: a closer that does not match the top kind leaves the stack
		/// unchanged, except Fold, which unwinds to the nearest Fold.
		/// </summary>
		public void DecreaseIndent(IndentationType indentationType)
		{
			switch (indentationType)
			{
				case IndentationType.Switch:
					DecreaseSwitch();
					break;
				case IndentationType.Case:
					DecreaseSwitchCase();
					break;
				case IndentationType.Fold:
					DecreaseFold();
					break;
				default:
					DecreaseDefault(indentationType);
					break;
			}

			RecalculateCurrentString();
		}

		public void SetIndent(DocumentLine line)
		{
			// Replaces the whitespace starting at the line's first offset, so an unindented line
			// gets the prefix inserted and a wrongly indented one gets it swapped.
			ISegment indentationSegment = TextUtilities.GetWhitespaceAfter(document, line.Offset);
			document.Replace(indentationSegment, CurrentIndentationString);
		}

		public void SetIndent(DocumentLine line, int indentCount)
		{
			ISegment indentationSegment = TextUtilities.GetWhitespaceAfter(document, line.Offset);
			document.Replace(indentationSegment, GetFullIndentString(indentCount));
		}

		public void RemoveLeadingWhitespace(DocumentLine line)
		{
			ISegment indentationSegment = TextUtilities.GetLeadingWhitespace(document, line);
			document.Replace(indentationSegment, string.Empty);
		}

		private void RecalculateCurrentString()
		{
			// With an IndentString of three spaces and a stack depth of 2 this yields six spaces;
			// an empty stack yields the empty string.
			CurrentIndentationString = GetFullIndentString(CurrentIndentationCount);
		}

		private string GetFullIndentString(int indentCount)
		{
			StringBuilder builder = new StringBuilder(IndentString.Length * indentCount);
			for (int i = 0; i < indentCount; i++)
			{
				builder.Append(IndentString);
			}

			return builder.ToString();
		}

		private void DecreaseFold()
		{
			// Everything from the most recent Fold to the top is dropped: with [If, Fold, While]
			// the loop removes indices 2 and 1, leaving [If]. Without any Fold the stack is
			// untouched.
			int foldIndex = FindIndex(IndentationType.Fold);
			if (foldIndex < 0)
				return;

			for (int i = currentIndentationStack.Count - 1; i >= foldIndex; i--)
				currentIndentationStack.RemoveAt(i);
		}

		private void DecreaseDefault(IndentationType indentationType)
		{
			// The top is compared with the requested kind; on an empty stack
			// CurrentIndentationType is the enum's zero value.
			if (CurrentIndentationType == indentationType)
				DecreaseStack();
		}

		private void DecreaseSwitch()
		{
			// Closing a switch first drops a pending Case so the Switch entry beneath it can be
			// removed too; if the top is neither, nothing is popped.
			if (CurrentIndentationType == IndentationType.Case)
				DecreaseStack();

			if (CurrentIndentationType == IndentationType.Switch)
				DecreaseStack();
		}

		private void DecreaseSwitchCase()
		{
			if (CurrentIndentationType == IndentationType.Case)
				DecreaseStack();
		}

		private void DecreaseStack()
		{
			// Guards the empty stack, so an unmatched closer does nothing instead of throwing.
			if (currentIndentationStack.Count > 0)
				currentIndentationStack.RemoveAt(currentIndentationStack.Count - 1);
		}

		private int FindIndex(IndentationType type)
		{
			// Scans from the top down, so the nearest matching entry wins; -1 means there is none.
			for (int i = currentIndentationStack.Count - 1; i >= 0; i--)
			{
				if (currentIndentationStack[i] == type)
					return i;
			}

			return -1;
		}
	}
}
