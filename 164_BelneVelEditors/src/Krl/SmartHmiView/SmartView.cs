using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using ICSharpCode.AvalonEdit;
using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Editing;
using ICSharpCode.AvalonEdit.Folding;
using ICSharpCode.AvalonEdit.Rendering;
using BelneVel.Editors.Common;
using BelneVel.Editors.InlineObjects;

namespace BelneVel.Editors.Krl.SmartHmiView
{
  /// <summary>
  /// The simplified view of a KRL module: the folds the folding logic finds (hidden, closed or
  /// read-only parts) shown by the smart view element generator in the text views it is added to,
  /// and controls inserted at offsets of the text.
  /// </summary>
  public class SmartView
  {
    #region Fields

    private readonly FoldingManager foldings;
    private readonly List<TextView> textViews = new List<TextView>();
    private readonly SortedDictionary<int, UIElement> visuals = new SortedDictionary<int, UIElement>();

    #endregion

    #region >> Constructors <<

    protected SmartView(TextDocument document)
    {
      this.Document = document ?? throw new ArgumentNullException(nameof(document));
      this.foldings = new FoldingManager(document);
    }

    #endregion

    #region >> Properties <<

    /// <summary>
    /// The document the view shows.
    /// </summary>
    public TextDocument Document { get; }

    /// <summary>
    /// The text views the view is shown in.
    /// </summary>
    public ReadOnlyCollection<TextView> TextViews => this.textViews.AsReadOnly();

    /// <summary>
    /// All folds, by start offset.
    /// </summary>
    public IEnumerable<FoldingSection> AllFoldings => this.foldings.AllFoldings;

    #endregion

    #region >> Methods <<

    /// <summary>
    /// Installs the smart view in the text area: the folds of the folding logic, the element
    /// generator showing them and the service under which commands find the view.
    /// </summary>
    public static SmartViewInstallation Install(TextArea textArea)
    {
      if (textArea == null)
        throw new ArgumentNullException(nameof(textArea));

      var editor = textArea.GetService(typeof(TextEditor)) as LandaliaTextEditor;
      IInlineObjectFactory inlineObjectFactory = editor?.EditorEnvironment?.InlineObjectFactory ?? new InlineObjectFactory();
      var installation = new SmartViewInstallation(textArea, new SmartViewElementGenerator(new FoldElementFactory(inlineObjectFactory)));
      installation.UpdateFoldings();
      return installation;
    }

    /// <summary>
    /// Removes an installed smart view from its text area.
    /// </summary>
    public static void Uninstall(SmartView smartView)
    {
      if (smartView == null)
        throw new ArgumentNullException(nameof(smartView));

      (smartView as SmartViewInstallation)?.Uninstall();
    }

    /// <summary>
    /// The folds containing the offset.
    /// </summary>
    public IList<FoldingSection> GetFoldingsContaining(int offset) => this.foldings.GetFoldingsContaining(offset);

    /// <summary>
    /// The first offset from startOffset on where a closed fold or an inserted control starts; -1
    /// when there is none.
    /// </summary>
    public int GetNextFoldedFoldingStart(int startOffset)
    {
      int folded = this.foldings.GetNextFoldedFoldingStart(startOffset);
      int visual = this.visuals.Keys.Where(k => k >= startOffset).DefaultIfEmpty(-1).First();
      if (folded < 0)
        return visual;
      if (visual < 0)
        return folded;
      return Math.Min(folded, visual);
    }

    /// <summary>
    /// The element of a control inserted at the offset, or null.
    /// </summary>
    public VisualLineElement GetVisual(int offset)
    {
      UIElement element;
      return this.visuals.TryGetValue(offset, out element) ? new InlineObjectElement(0, element) : null;
    }

    public void AddToTextView(TextView textView)
    {
      if (textView != null && !this.textViews.Contains(textView))
        this.textViews.Add(textView);
    }

    public void RemoveFromTextView(TextView textView)
    {
      this.textViews.Remove(textView);
    }

    /// <summary>
    /// Replaces the folds by those the folding logic finds in the document now; hidden folds stay
    /// hidden and closed.
    /// </summary>
    public void UpdateFoldings()
    {
      int firstErrorOffset;
      IList<FoldingDescription> descriptions = new FoldingLogic().CreateFoldingDescriptions(this.Document, out firstErrorOffset);
      var newFoldings = descriptions
        .Where(d => d.EndOffset > d.StartOffset)
        .OrderBy(d => d.StartOffset)
        .Select(d => new { Description = d, Folding = new NewFolding(d.StartOffset, d.EndOffset) { Name = d.DisplayText, DefaultClosed = d.DefaultClosed || d.Hidden } })
        .ToList();
      this.foldings.UpdateFoldings(newFoldings.Select(f => f.Folding), firstErrorOffset);
      foreach (var folding in newFoldings)
      {
        foreach (FoldingSection section in this.foldings.GetFoldingsAt(folding.Description.StartOffset))
        {
          if (section.EndOffset == folding.Description.EndOffset)
          {
            section.Hidden = folding.Description.Hidden;
            section.Tag = folding.Description;
          }
        }
      }

      this.Redraw();
    }

    protected void InsertVisualAt(int offset, UIElement element)
    {
      this.visuals[offset] = element;
      this.Redraw();
    }

    protected void Redraw()
    {
      foreach (TextView textView in this.textViews)
        textView.Redraw();
    }

    #endregion

    /// <summary>
    /// A smart view installed in a text area.
    /// </summary>
    public sealed class SmartViewInstallation : SmartView
    {
      private readonly TextArea textArea;
      private readonly SmartViewElementGenerator generator;

      internal SmartViewInstallation(TextArea textArea, SmartViewElementGenerator generator)
        : base(textArea.Document)
      {
        this.textArea = textArea;
        this.generator = generator;
        this.generator.SmartView = this;
        this.textArea.TextView.ElementGenerators.Add(this.generator);
        this.textArea.TextView.Services.AddService(typeof(SmartView), this);
      }

      /// <summary>
      /// Shows the control at the offset of the text.
      /// </summary>
      public void InsertVisual(int offset, UIElement element)
      {
        this.InsertVisualAt(offset, element);
      }

      internal void Uninstall()
      {
        this.textArea.TextView.ElementGenerators.Remove(this.generator);
        this.textArea.TextView.Services.RemoveService(typeof(SmartView));
        this.generator.SmartView = null;
      }
    }
  }
}
