/*
 * Turns a FoldModel of the document into folds for the SmartHmiView. The header up to the last
 * attribute line and, unless ShowDefLine is set, the DEF and END lines become hidden folds. Then
 * each error-free fold in the model tree is handled, parent before children, as either one hidden
 * span or a closed visible fold whose start tag, trailing comment and last line are hidden
 * separately.
 */
using System.Collections.Generic;
using ICSharpCode.AvalonEdit.Folding;
using BelneVel.Editors.Krl.Folding;

namespace BelneVel.Editors.Krl.SmartHmiView
{
  class FoldingLogic : IFoldingLogic
  {
    public bool ShowDefLine { get; set; }

    public IList<FoldingDescription> CreateFoldingDescriptions(ICSharpCode.AvalonEdit.Document.TextDocument document, out int firstErrorOffset)
    {
      // Nothing below assigns it again, so callers always get -1.
      firstErrorOffset = -1;

      // Only KRL folding are supported in SmartHmiView
      var folds = new FoldModel(document);
      var result = new List<FoldingDescription>();

      if (folds.LastAttributeLine != null)
      {
        var nextLine = folds.LastAttributeLine.NextLine;
        // Hides from offset 0 through the line break after the last attribute line; when that line
        // is the document's last, the fold stops at its end.
        int foldingEndOffset = nextLine != null ? nextLine.Offset : folds.LastAttributeLine.EndOffset;
        var foldingDescription = new HiddenFold(0, System.Math.Max(foldingEndOffset, 0));
        result.Add(foldingDescription);
      }

      if (!ShowDefLine && folds.DefLine != null)
      {
        // Max keeps the end from falling before the start.
        var foldingDescription = new HiddenFold(folds.DefLine.Offset, System.Math.Max(folds.DefLine.Offset, folds.DefLine.EndOffset));
        result.Add(foldingDescription);

        if (folds.DefEndLine != null)
        {
          var foldingDescriptionEnd = new HiddenFold(folds.DefEndLine.Offset, folds.DefEndLine.EndOffset);
          result.Add(foldingDescriptionEnd);
        }
      }

      foreach (var fold in GetAllFolds(folds.TopLevelFolds))
      {
        if (!fold.HasError)
        {
          if (fold.Hidden)
          {
            // Starting at the previous line's end also takes in the line break before the fold, so
            // no empty line is left; a fold on the first line starts at its own offset.
            var foldingDescription = new HiddenFold(fold.StartDocumentLine.PreviousLine?.EndOffset ?? fold.StartDocumentLine.Offset, fold.EndDocumentLine.EndOffset);
            result.Add(foldingDescription);
          }
          else
          {
            var foldingStartOffset = fold.StartDocumentLine.Offset;
            // Length up to and including the five-character ';FOLD' tag; e.g. for '  ;FOLD PTP
            // P1;%{PE}' the index is 2, so the first 7 characters are hidden.
            int foldingStartLength = fold.Text.IndexOf(";FOLD", System.StringComparison.InvariantCultureIgnoreCase) + 5;
            var foldingEndOffset = foldingStartOffset + foldingStartLength;
            var foldingStartTag = new HiddenFold(foldingStartOffset, foldingEndOffset);
            result.Add(foldingStartTag);

            // Looks for the next ';' after the tag on the start line; in the example it is at 14,
            // so ';%{PE}' to the line end is hidden and ' PTP P1' stays visible.
            int foldingDisplayTextOffset = document.GetText(fold.StartDocumentLine).IndexOf(";", foldingStartLength, System.StringComparison.InvariantCulture);
            if (foldingDisplayTextOffset >= 0)
            {
              var foldingDescriptionComment = new HiddenFold(fold.StartDocumentLine.Offset + foldingDisplayTextOffset, fold.StartDocumentLine.EndOffset);
              result.Add(foldingDescriptionComment);
            }

            var foldingDescription = new FoldingDescription(fold.StartDocumentLine.Offset, fold.EndDocumentLine.EndOffset)
            {
              DefaultClosed = true,
              DisplayText = fold.DisplayText
            };

            // The start line is made read-only only when the fold has display text.
            if (!string.IsNullOrEmpty(fold.DisplayText))
              foldingDescription.ReadOnlySegments.Add(fold.StartDocumentLine);

            result.Add(foldingDescription);

            var foldingDefEndTag = new HiddenFold(fold.EndDocumentLine.Offset, fold.EndDocumentLine.EndOffset);
            result.Add(foldingDefEndTag);
          }
        }
      }

      return result;
    }

    /// <summary>
    /// Depth-first, yielding each fold before its nested folds.
    /// </summary>
    private static IEnumerable<Fold> GetAllFolds(IEnumerable<Fold> folds)
    {
      foreach (var fold in folds)
      {
        yield return fold;

        foreach (var innerFold in GetAllFolds(fold.Folds))
          yield return innerFold;
      }
    }
  }
}
