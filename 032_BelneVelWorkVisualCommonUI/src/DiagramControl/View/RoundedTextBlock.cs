/*
 * A user control that passes three dependency properties on to an inner TextBlock named textBlock.
 * Each property's change callback copies the new value onto the matching property of that
 * TextBlock, so bindings set on the outer control reach the displayed text. All three properties
 * are registered with AffectsMeasure and AffectsRender, so any change also triggers a new layout
 * and redraw. The MouseMove handler marks events handled, which stops them from reaching
 * ancestors' MouseMove handlers.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace BelneVel.WorkVisualCommonUI.DiagramControl.View
{
  /// <summary>
  /// Interaction logic for RoundedTextBlock.xaml
  /// </summary>
  public partial class RoundedTextBlock
  {
    /// <summary>
    /// The default is the empty string, and callbacks run only when the value changes, so the
    /// default itself is never pushed to the inner block.
    /// </summary>
    public static readonly DependencyProperty TextProperty = DependencyProperty.Register
    (
      "Text",
      typeof(string),
      typeof(RoundedTextBlock),
      new FrameworkPropertyMetadata(string.Empty,
      FrameworkPropertyMetadataOptions.AffectsMeasure | FrameworkPropertyMetadataOptions.AffectsRender, OnTextChanged)
    );

    public static readonly DependencyProperty TextAlignmentProperty = DependencyProperty.Register
    (
      "TextAlignment",
      typeof(TextAlignment),
      typeof(RoundedTextBlock),
      new FrameworkPropertyMetadata(TextAlignment.Left,
        FrameworkPropertyMetadataOptions.AffectsMeasure | FrameworkPropertyMetadataOptions.AffectsRender,
        OnTextAlignmentChanged
      )
    );

    /// <summary>
    /// Despite its name, this sets the inner block's HorizontalAlignment. That positions the block
    /// inside this control; it does not align the text within the block.
    /// </summary>
    public static readonly DependencyProperty HorizontalTextBlockAlignmentProperty = DependencyProperty.Register
    (
      "HorizontalTextBlockAlignment",
      typeof(HorizontalAlignment),
      typeof(RoundedTextBlock),
      new FrameworkPropertyMetadata(HorizontalAlignment.Left,
      FrameworkPropertyMetadataOptions.AffectsMeasure | FrameworkPropertyMetadataOptions.AffectsRender,
      OnTextBoxAlignmentChanged)
    );

    public RoundedTextBlock()
    {
      InitializeComponent();
    }

    public string Text
    {
      get { return (string)GetValue(TextProperty); }
      set { SetValue(TextProperty, value); }
    }

    public TextAlignment TextAlignment
    {
      get { return (TextAlignment)GetValue(TextAlignmentProperty); }
      set { SetValue(TextAlignmentProperty, value); }
    }

    public HorizontalAlignment HorizontalTextBlockAlignment
    {
      get { return (HorizontalAlignment)GetValue(HorizontalTextBlockAlignmentProperty); }
      set { SetValue(HorizontalTextBlockAlignmentProperty, value); }
    }

    /// <summary>
    /// Marking the event handled keeps mouse moves over the text from bubbling up to containing
    /// elements' MouseMove handlers.
    /// </summary>
    private void textBlock_MouseMove(object sender, MouseEventArgs e)
    {
      e.Handled = true;
    }

    private static void OnTextAlignmentChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      var c = d as RoundedTextBlock;
      if (c != null && e.NewValue != null)
        c.textBlock.TextAlignment = (TextAlignment)e.NewValue;
    }

    private static void OnTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      var c = d as RoundedTextBlock;
      // A null Text is ignored, so setting Text to null leaves the previous string displayed. Any
      // other value is copied over through ToString.
      if (c != null && e.NewValue != null)
        c.textBlock.Text = e.NewValue.ToString();
    }

    private static void OnTextBoxAlignmentChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      var c = d as RoundedTextBlock;
      if (c != null && e.NewValue != null)
        c.textBlock.HorizontalAlignment = (HorizontalAlignment)e.NewValue;
    }
  }
}
