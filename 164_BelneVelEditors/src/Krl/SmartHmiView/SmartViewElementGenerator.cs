/*
 * Supplies AvalonEdit visual line elements for folded regions of a SmartView. ConstructElement
 * first asks the SmartView for its own element at an offset. Failing that, it merges all folded
 * sections reachable from that offset into one element: empty for hidden folds, a factory-built
 * title for the rest. GetFirstInterestedOffset points the text view at the next folded section.
 * The generator remembers the TextViews it is attached to, so assigning a new SmartView detaches
 * the old one from each view and attaches the new one.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Folding;
using ICSharpCode.AvalonEdit.Rendering;
using BelneVel.Editors.Common;
using BelneVel.Editors.Krl.Folding;

namespace BelneVel.Editors.Krl.SmartHmiView
{
  public sealed class SmartViewElementGenerator : VisualLineElementGenerator, ITextViewConnect
  {
    #region Fields

    public static readonly Brush DefaultTextBrush = Brushes.Gray;
    /// <summary>
    /// Static, so one brush is shared by every generator.
    /// </summary>
    private static Brush textBrush = DefaultTextBrush;
    private readonly FoldElementFactory foldFactory;
    private SmartView smartView;
    /// <summary>
    /// Views this generator is attached to, replayed onto whichever SmartView is assigned later.
    /// </summary>
    private readonly List<TextView> textViews = new List<TextView>();

    #endregion

    #region >> Constructors <<

    internal SmartViewElementGenerator(FoldElementFactory foldFactory)
    {
      this.foldFactory = foldFactory;
    }

    #endregion

    /// <summary>
    /// Get or sets the text brush.
    /// </summary>
    public static Brush TextBrush
    {
      get
      {
        return textBrush;
      }

      set
      {
        textBrush = value;
      }
    }
    
    #region ITextViewConnect Members

    void ITextViewConnect.AddToTextView(TextView textView)
    {
      textViews.Add(textView);
      if (smartView != null)
        smartView.AddToTextView(textView);
    }

    void ITextViewConnect.RemoveFromTextView(TextView textView)
    {
      textViews.Remove(textView);
      if (smartView != null)
        smartView.RemoveFromTextView(textView);
    }

    #endregion
    
    #region >> Properties <<

    /// <summary>
    /// Gets or sets the SmartView.
    /// </summary>
    public SmartView SmartView
    {
      get
      {
        return smartView;
      }

      set
      {
        // Assigning the same SmartView again does nothing; otherwise the old one leaves all known
        // views before the new one joins them.
        if (smartView != value)
        {
          if (smartView != null)
          {
            foreach (var textView in textViews)
            {
              smartView.RemoveFromTextView(textView);
            }
          }

          smartView = value;

          if (smartView != null)
          {
            foreach (var textView in textViews)
            {
              smartView.AddToTextView(textView);
            }
          }
        }
      }
    }

    #endregion

    #region >> Methods <<

    public override VisualLineElement ConstructElement(int offset)
    {
      if (smartView == null)
        return null;

      // Do normal folding behavior with VisualElements.
      // Or get a ghost line element if ghost line exists at this offset
      var result = smartView.GetVisual(offset);
      if (result != null)
        return result;

      int foldUntil = -1;
      FoldingSection nextFolding = null;

      // Among the folded sections returned for offset, keeps the one reaching furthest as the
      // element's owner.
      foreach (var folding in smartView.GetFoldingsContaining(offset))
      {
        if (folding.IsFolded && folding.EndOffset > foldUntil)
        {
          foldUntil = folding.EndOffset;
          nextFolding = folding;
        }
      }

      // A section ending at or before offset yields no element.
      if (foldUntil > offset && nextFolding != null)
      {
        bool foldingsChanged;

        // Extends the end across folded sections that reach past it until none do; e.g. folded
        // 10–20 and 18–30 at offset 10 give foldUntil 20, then 30, then stop.
        do
        {
          foldingsChanged = false;
          foreach (var folding in SmartView.GetFoldingsContaining(foldUntil))
          {
            if (folding.IsFolded && folding.EndOffset > foldUntil)
            {
              foldUntil = folding.EndOffset;
              foldingsChanged = true;
            }
          }
        } while (foldingsChanged);

        if (nextFolding.Hidden)
          return new FormattedTextElement(string.Empty, foldUntil - offset);

        // create element to represent the folded region
        UIElement title = foldFactory.Create(nextFolding);
        return new InlineObjectElement(foldUntil - offset, title);
      }

      return null;
    }

    public override int GetFirstInterestedOffset(int startOffset)
    {
      if (smartView != null)
        return smartView.GetNextFoldedFoldingStart(startOffset);

      return -1;
    }

    public override void StartGeneration(ITextRunConstructionContext context)
    {
      base.StartGeneration(context);
      if (smartView != null)
      {
        // Rejects a run for a text view or document that the SmartView is not connected to.
        if (!smartView.TextViews.Contains(context.TextView))
          throw new ArgumentException("Invalid TextView");

        if (context.Document != smartView.Document)
          throw new ArgumentException("Invalid document");
      }
    }

    #endregion
  }
}
