/*
 * A user control that previews a list of modification items in one AvalonEdit editor, wrapping
 * each item in a KrlPreviewItem that is given the editor. Setting Items, or calling RefreshAll,
 * disposes the old wrappers, clears the editor, and builds new wrappers in list order inside one
 * change group. It then clears the undo history. The line transformer and the left margins all
 * read the same previewItems collection, so they see each rebuild. The margins themselves are
 * still replaced on every refresh by UpdateSidebar.
 */
namespace BelneVel.EditorsAdapter.Common.KrlModifications
{
  using Preview;
  using Preview.Visual;
  using System;
  using System.Linq;
  using System.Collections.Generic;
  using System.Diagnostics.CodeAnalysis;
  using System.Windows;
  using System.Windows.Controls;
  using System.Windows.Data;
  using System.Windows.Shapes;

  using ICSharpCode.AvalonEdit.Editing;
  using ICSharpCode.AvalonEdit.Highlighting;
  using ICSharpCode.AvalonEdit.Rendering;

  /// <summary>
  /// Interaction logic for KrlPreview.xaml
  /// </summary>
  public partial class KrlPreview : UserControl
  {
    #region Public Static Fields

    public static readonly DependencyProperty ItemsProperty = DependencyProperty.Register(
      "Items",
      typeof(IList<IModificationItem>),
      typeof(KrlPreview),
      new PropertyMetadata(null, OnItemsChanged));

    #endregion

    #region Fields

    /// <summary>
    /// One instance is kept for the control's lifetime because the line transformer and the margins
    /// hold a reference to it. It must be cleared and refilled, never replaced.
    /// </summary>
    private readonly KrlPreviewItemCollection previewItems;

    #endregion

    #region Constructors

    public KrlPreview()
    {
      this.InitializeComponent();
      this.previewItems = new KrlPreviewItemCollection();

      this.editor.SyntaxHighlighting = HighlightingManager.Instance.GetDefinitionByExtension(".src");
      // The separator generator and the line transformer are added only here and are not touched
      // by later refreshes.
      this.editor.TextArea.TextView.ElementGenerators.Add(new KrlPreviewItemSeparatorGenerator(this.editor));
      this.editor.TextArea.TextView.LineTransformers.Add(new KrlPreviewLineTransformer(this.previewItems));

      // Builds the margins so they exist before Items is first set.
      this.UpdateSidebar();
    }

    #endregion

    #region Public Properties

    public IList<IModificationItem> Items
    {
      get
      {
        return (IList<IModificationItem>)this.GetValue(ItemsProperty);
      }

      set
      {
        this.SetValue(ItemsProperty, value);
      }
    }
  
    #endregion

    #region Public Methods and Operators

    public void RefreshAll()
    {
      // The property callback fires only when a different list instance is assigned. This method
      // rebuilds from the current list, for example after its contents changed in place.
      this.RefreshItems(this.Items);
    }
  
    #endregion

    #region Methods

    private static void OnItemsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      KrlPreview krlPreview = d as KrlPreview;
      if (krlPreview != null)
      {
        krlPreview.RefreshItems((IList<IModificationItem>)e.NewValue);
      }
    }
  
    private void RefreshItems(IList<IModificationItem> newItems)
    {
      // Each old wrapper is disposed before the collection is cleared, while it can still be
      // reached.
      foreach (KrlPreviewItem item in this.previewItems)
      {
        item.Dispose();
      }

      // The editor is emptied before the change group begins. The undo history is cleared at the
      // end, so this step cannot be undone either.
      this.editor.Clear();
      this.editor.BeginChange();
      this.previewItems.Clear();

      if (newItems != null)
      {
        // Only the first item is created with isFirst set to true.
        bool isFirst = true;
        foreach (IModificationItem item in newItems)
        {
          this.previewItems.Add(new KrlPreviewItem(this, this.editor, item, isFirst));
          isFirst = false;
        }
      }

      this.UpdateSidebar();
      this.editor.EndChange();

      // Clears the undo history so the user cannot undo the preview back to earlier items or to an
      // empty editor.
      this.editor.Document.UndoStack.ClearAll();
    }

    private void UpdateSidebar()
    {
      // Disposable margins are collected before the list is cleared so they can still be disposed
      // once removed. Margins that are not disposable are just dropped.
      var disposeMargins = this.editor.TextArea.LeftMargins.Select(m => m as IDisposable).Where(m => m != null).ToArray();

      this.editor.TextArea.LeftMargins.Clear();

      foreach (IDisposable dispose in disposeMargins)
      {
        dispose.Dispose();
      }

      // The margins are added in order from left to right: info margin, line-number margin, dotted
      // line.
      this.editor.TextArea.LeftMargins.Add(new KrlPreviewInfoMargin(this.previewItems));
      var lineNumberMargin = new KrlPreviewLineNumberMargin(this.previewItems);
      var line = (Line)DottedLineMargin.Create();
      this.editor.TextArea.LeftMargins.Add(lineNumberMargin);
      this.editor.TextArea.LeftMargins.Add(line);

      // Both margins use the line number color of the editor.
      var lineNumberForegroundBinding = new Binding("LineNumbersForeground") { Source = this.editor };
      line.SetBinding(Shape.StrokeProperty, lineNumberForegroundBinding);
      lineNumberMargin.SetBinding(Control.ForegroundProperty, lineNumberForegroundBinding);
    }
    #endregion
  }
}
