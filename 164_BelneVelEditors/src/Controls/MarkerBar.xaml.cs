/*
 * Draws a strip of markers for a merge control, with one grid child per line of the longer of its
 * two editor documents: a colored label where a merge element sits on that line, and a light-blue
 * rectangle elsewhere. Setting Control subscribes to its ElementsChanged event. The Loaded handler
 * subscribes to both editors' TextChanged events, but only if Control is already set at that
 * point. Each of these events rebuilds the whole strip through Update.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using BelneVel.Editors.Merge;
using Rectangle = System.Windows.Shapes.Rectangle;

namespace BelneVel.Editors.Controls
{
  /// <summary>
  /// Interaction logic for MarkerBar.xaml
  /// </summary>
  public partial class MarkerBar
  {
    public static readonly DependencyProperty ControlProperty = DependencyProperty.Register("Control",
      typeof(MergeControl), typeof(MarkerBar), new PropertyMetadata(null, OnControlChanged));

    /// <summary>
    /// Initializes a new instance of the <see cref="MarkerBar"/> class.
    /// </summary>
    public MarkerBar()
    {
      this.InitializeComponent();
      this.Loaded += this.OnMarkerbarLoaded;
    }

    /// <summary>
    /// Gets or sets the Control property.
    /// </summary>
    public MergeControl Control
    {
      get { return (MergeControl)this.GetValue(ControlProperty); }
      set { this.SetValue(ControlProperty, value); }
    }

    /// <summary>
    /// A null new value only returns, so the strip is not rebuilt or cleared here.
    /// </summary>
    private static void OnControlChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      MergeControl cnt = e.NewValue as MergeControl;
      if (cnt == null)
      {
        return;
      }

      MarkerBar markerBar = (MarkerBar)d;
      cnt.ElementsChanged += markerBar.OnElementsChanged;
    }

    /// <summary>
    /// Maps each line to the first element found on it, so any later element on the same line gets
    /// no marker; with no Control the map is empty.
    /// </summary>
    private Dictionary<int, IMergeElement> CreateDictionary()
    {
      Dictionary<int, IMergeElement> result = new Dictionary<int, IMergeElement>();
      if (this.Control == null)
      {
        return result;
      }

      foreach (IMergeElement element in this.Control.Elements)
      {
        int line = this.GetLine(element);
        if (!result.ContainsKey(line))
        {
          result[line] = element;
        }
      }
      return result;
    }

    /// <summary>
    /// The color and tooltip follow the element type: blue for Changed, green for Added, red for
    /// Deleted, and transparent with "No element" for None.
    /// </summary>
    private Label GetLabel(IMergeElement element)
    {
      SolidColorBrush brush = Brushes.Transparent;

      string tooltip = "No element";

      if (element.Type == ElementType.Changed)
      {
        tooltip = element.Source.Element.ToString();
        brush = Brushes.Blue;
      }

      if (element.Type == ElementType.Added)
      {
        tooltip = "Was deleted on destination side or added on source side. This element will be added when the merge is performed";
        brush = Brushes.Green;
      }

      if (element.Type == ElementType.Deleted)
      {
        tooltip = "Was added on destination side or deleted on source side. This element will be removed when the merge is performed";
        brush = Brushes.Red;
      }

      Label result = new Label
      {
        Content = "o",
        Background = brush,
        ToolTip = tooltip,
        IsHitTestVisible = true,
        Tag = element
      };

      // The double-click handler is attached only if Control was set when the label was built, and
      // it reads Control again when clicked; the clicked element comes back from the label's Tag.
      if (this.Control != null)
      {
        result.MouseDoubleClick += (s, e) =>
        {
          this.Control.SharedSelection.SelectedElement = (IMergeElement)((Label)s).Tag;
        };
      }

      return result;
    }

    /// <summary>
    /// A Changed or Deleted element is placed by its destination line and an Added one by its
    /// source line, while None prefers the source line and falls back to the destination; any other
    /// type throws.
    /// </summary>
    private int GetLine(IMergeElement element)
    {
      switch (element.Type)
      {
        case ElementType.None:
          return element.Source != null ? element.Source.Line : element.Destination.Line;

        case ElementType.Changed:
          return element.Destination.Line;

        case ElementType.Deleted:
          return element.Destination.Line;

        case ElementType.Added:
          return element.Source.Line;

        default:
          throw new ArgumentOutOfRangeException();
      }
    }

    private int GetLineCount()
    {
      if (this.Control == null)
      {
        return 0;
      }

      // The longer document sets the count, for example 40 and 52 lines give 52 rows.
      return Math.Max(this.Control.LeftEditor.Document.LineCount, this.Control.RightEditor.Document.LineCount);
    }

    private void OnDocumentChanged(object sender, EventArgs e)
    {
      this.Update();
    }

    private void OnElementsChanged(object sender, EventArgs e)
    {
      this.Update();
    }

    private void OnMarkerbarLoaded(object sender, RoutedEventArgs e)
    {
      if (this.Control == null)
      {
        return;
      }

      this.Control.LeftEditor.TextChanged += this.OnDocumentChanged;
      this.Control.RightEditor.TextChanged += this.OnDocumentChanged;
    }

    private void Update()
    {
      this.MainGrid.Children.Clear();

      int lineCount = this.GetLineCount();

      Dictionary<int, IMergeElement> dictionary = this.CreateDictionary();

      for (int i = 1; i <= lineCount; i++)
      {
        IMergeElement element;

        if (dictionary.TryGetValue(i, out element))
        {
          Label header = this.GetLabel(element);
          this.MainGrid.Children.Add(header);
        }
        else
        {
          Rectangle rectangle = new Rectangle { Fill = Brushes.LightBlue };
          this.MainGrid.Children.Add(rectangle);
        }
      }
    }
  }
}
