/*
 * Reformats a KRL editor document in place. Format picks a pass by file extension: a DEFDAT/ENDDAT
 * indentation pass for .dat files, or an IndentationModel run for anything else. It can then
 * collapse runs of blank lines. FormatTheEqualSigns is a separate string pass that sets the
 * whitespace around = and == to the configured width, which the property setter caches as a
 * string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows;

using ICSharpCode.AvalonEdit.Document;

using BelneVel.Editors.Common.Contracts;

namespace BelneVel.Editors.Krl
{
  public class KrlFormatter : IDocumentFormatter
  {
    public bool RemoveEmptyLinesWhenFormatting { get; set; }

    public string IndentString { get; set; } = "\t";

    /// <summary>
    ///   The number of spaces before and after an equal sign when running <see cref="FormatTheEqualSigns(string)" />
    /// </summary>
    public int SpacesBeforeAndAfterAnEqualSign
    {
      get => spacesBeforeAndAfterAnEqualSign;
      set
      {
        if (value < 0)
        {
          throw new ArgumentOutOfRangeException(nameof(value), "The value must be greater or equal to 0");
        }
        spacesBeforeAndAfterAnEqualSign = value;
        // Caches the padding so the replace callbacks only append it; a value of 2 gives two
        // spaces.
        spacesBeforeAndAfterAnEqualSignAsString = string.Empty.PadLeft(spacesBeforeAndAfterAnEqualSign, ' ');
      }
    }

    /// <summary>
    /// A match includes one character on each side. The leading one may not be '=', '&lt;', '&gt;'
    /// or '^', and the trailing one may not be '=', so &lt;=, &gt;= and either half of == are not
    /// treated as assignments.
    /// </summary>
    internal Regex EqualRegex { get; } = new Regex(@"[^=^<^>](?<TheEqual>\s*=\s*)[^=]", RegexOptions.Compiled);
    internal Regex MultiEqualRegex { get; } = new Regex(@"[^=](?<TheMultiEqual>\s*==\s*)[^=]", RegexOptions.Compiled);

    private int spacesBeforeAndAfterAnEqualSign = 1;
    private string spacesBeforeAndAfterAnEqualSignAsString = " ";


    public void Format(TextDocument document, string filePath)
    {
      // BeginUpdate and EndUpdate group every edit below into one document update.
      document.BeginUpdate();
      // The extension check ignores case, so ".DAT" also takes the data-file path.
      if (filePath.EndsWith(".dat", StringComparison.InvariantCultureIgnoreCase))
      {
        FormatDatFile(document);
      }
      else
      {
        FormatSourceFile(document);
      }
      if (RemoveEmptyLinesWhenFormatting)
      {
        RemoveEmptyLines(document);
      }
      document.EndUpdate();
    }

    /// <summary>
    ///   A methods that formats the equal signs used in the document
    /// </summary>
    /// <param name="text">The document</param>
    /// <returns>A document with formatted equal signs</returns>
    internal string FormatTheEqualSigns(string text)
    {
      // The == pass runs on the text already rewritten by the assignment pass.
      var theResult = EqualRegex.Replace(text, DoTheReplace);
      theResult = MultiEqualRegex.Replace(theResult, DoTheMultiReplace);
      return theResult;
    }

    private string DoTheMultiReplace(Match m)
    {
      var theCapture = m.Value;
      if (theCapture.Length < 4)
      {
        return m.Value;
      }
      var theNewValue = new StringBuilder();
      theNewValue.Append(theCapture[0]);
      theNewValue.Append(spacesBeforeAndAfterAnEqualSignAsString);
      theNewValue.Append("==");
      theNewValue.Append(spacesBeforeAndAfterAnEqualSignAsString);
      // Only the whitespace changes and the neighbouring characters are kept; with width 1, "x
      // ==y" becomes "x == y".
      theNewValue.Append(theCapture[theCapture.Length - 1]);
      return theNewValue.ToString();
    }

    private string DoTheReplace(Match m)
    {
      var theCapture = m.Value;
      if (theCapture.Length < 3)
      {
        return m.Value;
      }
      var theNewValue = new StringBuilder();
      theNewValue.Append(theCapture[0]);
      theNewValue.Append(spacesBeforeAndAfterAnEqualSignAsString);
      theNewValue.Append("=");
      theNewValue.Append(spacesBeforeAndAfterAnEqualSignAsString);
      // With width 1, "a=b" becomes "a = b"; with width 0 it becomes "a=b".
      theNewValue.Append(theCapture[theCapture.Length - 1]);
      return theNewValue.ToString();
    }

    private void FormatDatFile(TextDocument document)
    {
      var indentationHandler = new IndentationHandler(document, IndentString);

      foreach (var line in document.Lines)
      {
        indentationHandler.RemoveLeadingWhitespace(line);
        var text = document.GetText(line);
        // ENDDAT lowers the level before SetIndent, so it lines up with its DEFDAT.
        if (text.StartsWith("enddat", StringComparison.InvariantCultureIgnoreCase))
        {
          indentationHandler.DecreaseIndent(IndentationType.Unknown);
        }
        indentationHandler.SetIndent(line);
        // DEFDAT raises the level only after its own line is placed, so the lines after it go one
        // level deeper.
        if (text.StartsWith("defdat", StringComparison.InvariantCultureIgnoreCase))
        {
          indentationHandler.IncreaseIndent(IndentationType.Unknown);
        }
      }
    }

    private void FormatSourceFile(TextDocument document)
    {
      var indentationModel = new IndentationModel(document) { IndentString = IndentString };
      indentationModel.RunIndentation();
    }

    private void RemoveEmptyLines(TextDocument document)
    {
      IList<int> theCandidates = new List<int>();
      var theEmptyLinesInRow = 0;
      foreach (var line in document.Lines)
      {
        var text = document.GetText(line);
        // Only spaces and tabs count as blank, and any other character resets the run.
        if (!string.IsNullOrEmpty(text.Trim(' ', '\t')))
        {
          theEmptyLinesInRow = 0;
          continue;
        }
        ++theEmptyLinesInRow;
        if (theEmptyLinesInRow > 1)
        {
          theCandidates.Add(line.LineNumber);
        }
      }
      // Removing bottom-up keeps the queued numbers of earlier lines valid.
      foreach (var theIndex in theCandidates.Reverse())
      {
        var theLine = document.GetLineByNumber(theIndex);
        // The last line has no delimiter after it, so the line break before it is cut instead.
        if (theLine.NextLine == null)
        {
          if (theLine.PreviousLine != null)
          {
            document.Remove(theLine.PreviousLine.EndOffset, theLine.Offset - theLine.PreviousLine.EndOffset);
          }
        }
        else
        {
          document.Remove(theLine.Offset, theLine.NextLine.Offset - theLine.Offset);
        }
      }
    }
  }
}
