/*
 * A user control that shows a piece of KRL text in an embedded AvalonEdit editor with ".src"
 * syntax highlighting and optional background highlights. The Krl dependency property pushes its
 * value into the editor's text. HighlightingDescriptions is turned into colored segments and drawn
 * by a background renderer that is created on first use and removed when the property is set to
 * null. The static constructor registers both properties and calls KrlEditor.LoadHighlightings
 * once, before any instance constructor looks up the ".src" definition.
 */
namespace BelneVel.EditorsAdapter.Common.KrlModifications
{
  using System.Collections.Generic;
  using Editors.Controls;
  using BelneVel.Editors.Krl;
  using ICSharpCode.AvalonEdit.Highlighting;
  using System.Windows;
  using System.Windows.Controls;

  /// <summary>
  /// Interaction logic for KrlLine.xaml.
  /// </summary>
  public partial class KrlLine : UserControl
  {
    #region Public Static Fields

    public static readonly DependencyProperty KrlProperty;

    public static readonly DependencyProperty HighlightingDescriptionsProperty;

    #endregion

    #region Fields

    /// <summary>
    /// Null until HighlightingDescriptions gets a non-null value, and null again after it is
    /// cleared. At most one renderer is registered with the text view at a time.
    /// </summary>
    private ColoredSegmentsRenderer highlightingDescriptionRenderer;

    #endregion
    #region Constructors

    static KrlLine()
    {
      KrlProperty = DependencyProperty.Register("Krl", typeof(string), typeof(KrlLine), new PropertyMetadata(string.Empty, OnKrlChanged));
      HighlightingDescriptionsProperty = DependencyProperty.Register("HighlightingDescriptions", typeof(IEnumerable<HighlightingDescription>), typeof(KrlLine), new PropertyMetadata(null, OnHighlightingDescriptionsChanged));
      KrlEditor.LoadHighlightings();
    }

    public KrlLine()
    {
      this.InitializeComponent();
      this.editor.SyntaxHighlighting = HighlightingManager.Instance.GetDefinitionByExtension(".src");
    }

    #endregion

    #region Public Properties

    public IEnumerable<HighlightingDescription> HighlightingDescriptions
    {
      get
      {
        return (IEnumerable<HighlightingDescription>)this.GetValue(HighlightingDescriptionsProperty);
      }

      set
      {
        this.SetValue(HighlightingDescriptionsProperty, value);
      }
    }

    public string Krl
    {
      get
      {
        return (string)this.GetValue(KrlProperty);
      }

      set
      {
        this.SetValue(KrlProperty, value);
      }
    }

    #endregion

    #region Public Methods and Operators

    private static IEnumerable<ColoredSegment> GetSegments(IEnumerable<HighlightingDescription> highlightingDescriptions)
    {
      // Use the columns identifiers to compute the offsets.
      foreach (var hl in highlightingDescriptions)
      {
        // Columns are one-based. For example, Column 5 with Length 3 gives offsets 4 to 7. A
        // column of 0 or less is skipped. The iterator is lazy, so these segments are computed
        // only when the renderer enumerates them.
        var offset = hl.Column - 1;
        if (offset >= 0)
        {
          yield return new ColoredSegment
          {
            StartOffset = offset,
            EndOffset = offset + hl.Length,
            SegmentBackground = hl.Brush
          };
        }
      }
    }
    #endregion

    #region Methods

    private static void OnHighlightingDescriptionsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      KrlLine line = d as KrlLine;
      if (line == null)
      {
        return;
      }

      // A null value unregisters the renderer and forgets it. The next non-null value creates a
      // new one.
      if (e.NewValue == null)
      {
        // Remove from already created renderers.
        line.editor.TextArea.TextView.BackgroundRenderers.Remove(line.highlightingDescriptionRenderer);
        line.highlightingDescriptionRenderer = null;
        return;
      }

      // The renderer is created and added to the text view only once, so repeated updates do not
      // stack renderers.
      if (line.highlightingDescriptionRenderer == null)
      {
        line.highlightingDescriptionRenderer = new ColoredSegmentsRenderer();
        line.editor.TextArea.TextView.BackgroundRenderers.Add(line.highlightingDescriptionRenderer);
      }

      if ((e.NewValue as IEnumerable<HighlightingDescription>) == null)
      {
        return;
      }

      line.highlightingDescriptionRenderer.UpdateSegments(GetSegments((IEnumerable<HighlightingDescription>)e.NewValue));
    }

    private static void OnKrlChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      KrlLine line = d as KrlLine;
      if (line != null)
      {
        // The whole editor text is replaced by the new value.
        line.editor.Text = (string)e.NewValue;
      }
    }

    #endregion
  }
}
