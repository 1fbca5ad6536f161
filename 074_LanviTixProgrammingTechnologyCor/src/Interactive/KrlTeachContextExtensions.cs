/*
 * Extension methods that write formatted KRL code into the active AvalonEdit document. InsertCode
 * finds the selected statement's last line, the end of its fold or span. It overwrites that line
 * when it is blank, or appends after it with blank separator lines. It then collapses the new
 * code's fold and selects the last inserted line. ReplaceCode overwrites a given segment, keeps
 * the caret where it was, and refolds when the fold there was collapsed. Both methods format the
 * code and prefix every line with the indent of the nearest non-empty line at or above the target.
 */
using System.Linq;
using ICSharpCode.AvalonEdit.Document;
using LanviTix.ProgrammingCore;
using BelneVel.Editors.Common;
using BelneVel.Editors.Common.Contracts;
using BelneVel.Editors.Common.Folding;
using BelneVel.Editors.Krl;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.Interfaces;
using LanviTix.Programming.Statements.Commands;

namespace LanviTix.Programming.TechnologyCore.Interactive
{
	internal static class KrlTeachContextExtensions
	{
		public static void InsertCode(this IKrlTeachContext teachContext, string code)
		{
			KrlEditor activeEditor = teachContext.ActiveEditor;
			TextDocument document = ((ICSharpCode.AvalonEdit.TextEditor)(object)activeEditor).Document;
			int lineToInsert = GetLineToInsert(teachContext.GetSelectedStatement());
			DocumentLine lineByNumber = document.GetLineByNumber(lineToInsert);
			string currentIndent = GetCurrentIndent(lineByNumber, activeEditor);
			TextDocument documentToEdit = ((ICSharpCode.AvalonEdit.TextEditor)(object)activeEditor).Document;
			string replacement;
			// A blank target line is reused, so the code starts on lineToInsert. Otherwise the
			// insertion opens with a newline and an indented blank line, so the code starts two
			// lines further down, which is why the fold is collapsed at lineToInsert + 2.
			if (string.IsNullOrWhiteSpace(documentToEdit.GetText((ISegment)(object)lineByNumber)))
			{
				replacement = FormatCode(code, activeEditor.Formatter, currentIndent) + "\r\n" + currentIndent + "\r\n" + currentIndent;
				documentToEdit.Replace((ISegment)(object)lineByNumber, replacement);
				CollapseFoldAtLine(activeEditor, lineToInsert);
				// The line count of the replacement points the selection at its final indented
				// empty line; for one code line, "X\r\n  \r\n  " counts 3, selecting lineToInsert
				// + 2.
				SelectLine(activeEditor, lineToInsert + ComputeLines(replacement) - 1);
			}
			else
			{
				string insertion = "\r\n" + currentIndent + "\r\n" + FormatCode(code, activeEditor.Formatter, currentIndent) + "\r\n" + currentIndent + "\r\n" + currentIndent;
				documentToEdit.Insert(lineByNumber.EndOffset, insertion);
				CollapseFoldAtLine(activeEditor, lineToInsert + 2);
				SelectLine(activeEditor, lineToInsert + ComputeLines(insertion) - 1);
			}
		}

		public static void ReplaceCode(this IKrlTeachContext teachContext, ISegment segment, string code)
		{
			KrlEditor activeEditor = teachContext.ActiveEditor;
			TextDocument document = ((ICSharpCode.AvalonEdit.TextEditor)(object)activeEditor).Document;
			// The caret is saved before the replace and restored afterward, because replacing the
			// segment would otherwise move it.
			int line = ((ICSharpCode.AvalonEdit.TextEditor)(object)activeEditor).TextArea.Caret.Line;
			int column = ((ICSharpCode.AvalonEdit.TextEditor)(object)activeEditor).TextArea.Caret.Column;
			DocumentLine lineByOffset = document.GetLineByOffset(segment.Offset);
			int lineNumber = lineByOffset.LineNumber;
			string currentIndent = GetCurrentIndent(lineByOffset, activeEditor);
			// Fold state is read before the edit, while the segment's original text is still in
			// the document.
			bool wasCollapsed = IsCollapsed(activeEditor, lineNumber);
			string formattedCode = FormatCode(code, activeEditor.Formatter, currentIndent);
			document.Replace(segment, formattedCode);
			((ICSharpCode.AvalonEdit.TextEditor)(object)activeEditor).TextArea.Caret.Line = line;
			((ICSharpCode.AvalonEdit.TextEditor)(object)activeEditor).TextArea.Caret.Column = column;
			if (wasCollapsed)
			{
				CollapseFoldAtLine(activeEditor, lineNumber);
			}
		}

		private static bool IsCollapsed(KrlEditor editor, int line)
		{
			LandaliaFoldingManager service = editor.GetService<LandaliaFoldingManager>();
			if (service != null)
			{
				// Foldings are refreshed from the current text first, so the lookup matches the
				// document as it is now; only the first folding at the line's first non-indent
				// offset is checked.
				editor.FoldingStrategy.UpdateFoldings(service, ((ICSharpCode.AvalonEdit.TextEditor)(object)editor).Document);
				ISegment lineWithoutIndent = editor.Document.GetLineWithoutIndent(line);
				return service.GetFoldingsAt(lineWithoutIndent.Offset).FirstOrDefault()?.IsFolded ?? false;
			}
			return false;
		}

		private static void CollapseFoldAtLine(KrlEditor editor, int line)
		{
			LandaliaFoldingManager service = editor.GetService<LandaliaFoldingManager>();
			if (service == null)
			{
				return;
			}
			editor.FoldingStrategy.UpdateFoldings(service, ((ICSharpCode.AvalonEdit.TextEditor)(object)editor).Document);
			ISegment lineWithoutIndent = editor.Document.GetLineWithoutIndent(line);
			foreach (LandaliaFoldingSection foldings in service.GetFoldingsAt(lineWithoutIndent.Offset))
			{
				foldings.IsFolded = true;
			}
		}

		/// <summary>
		/// Normalizes CRLF and lone CR to LF and counts the pieces, so a trailing newline adds a
		/// line: "a\r\nb\r\n" gives 3.
		/// </summary>
		private static int ComputeLines(string code)
		{
			return code.Replace("\r\n", "\n").Replace("\r", "\n").Split('\n')
				.Length;
		}

		private static string FormatCode(string code, IDocumentFormatter editorFormatter, string indent)
		{
			TextDocument textDocument = new TextDocument(code);
			editorFormatter.Format(textDocument, "Dummy.src");
			// The indent is also inserted at the start of each line of the formatted code,
			// including an empty final line.
			foreach (DocumentLine document in textDocument.Lines)
			{
				textDocument.Insert(document.Offset, indent);
			}
			return textDocument.Text;
		}

		/// <summary>
		/// Walks upward to the first line with any text (a whitespace-only line counts) and returns
		/// that line's leading whitespace; returns an empty string when none is found.
		/// </summary>
		private static string GetCurrentIndent(DocumentLine line, KrlEditor editor)
		{
			for (; line != null; line = line.PreviousLine)
			{
				if (!string.IsNullOrEmpty(editor.Document.GetText((ISegment)(object)line)))
				{
					return editor.Document.GetText(TextUtilities.GetLeadingWhitespace(((ICSharpCode.AvalonEdit.TextEditor)(object)editor).Document, line));
				}
			}
			return string.Empty;
		}

		private static int GetLineToInsert(IKrlStatement selectedStatement)
		{
			if (selectedStatement is IKrlFold krlFold)
			{
				return krlFold.EndFold.Line;
			}
			if (selectedStatement is ISpanLines spanLines)
			{
				return spanLines.EndLine;
			}
			return selectedStatement.Line;
		}

		private static void SelectLine(KrlEditor editor, int line)
		{
			// Selects one character starting at the line's end offset, which puts the caret at the
			// end of that line.
			DocumentLine lineByNumber = ((ICSharpCode.AvalonEdit.TextEditor)(object)editor).Document.GetLineByNumber(line);
			((ICSharpCode.AvalonEdit.TextEditor)(object)editor).Select(lineByNumber.EndOffset, 1);
		}
	}
}
