/*
 * Provides in-place editing for a TextBlock, or for a Label whose content is a string, through an
 * Adorner that hosts one TextBox in the given AdornerLayer. The TextBox uses the element's font
 * and sits over the element. When the element's text is bound, the TextBox binds two-way to the
 * same path and data item with an explicit trigger, so the source changes only on Save. Otherwise
 * Save writes the text back into the element. Enter or a valid focus loss saves, Esc or an invalid
 * focus loss cancels, and both paths remove the adorner. Once loaded, missing offsets are computed
 * and focus is retried on a timer until it succeeds.
 */
using BelneVel.CoreUtil.Windows.Interactivity;
using BelneVel.CoreUtil.Windows.Interactivity.Behavior;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Timers;
using Timer = System.Timers.Timer;

namespace BelneVel.Controls.TextBox
{
  using TextBlock = System.Windows.Controls.TextBlock;
  public class TextBoxAdorner: Adorner
  {
    /// <summary>
    /// Font settings copied from the adorned element so the editor renders text the same way.
    /// </summary>
    private class TextInfo
    {
      public FontFamily FontFamily { get; set; }

      public double FontSize { get; set; }

      public FontStretch FontStretch { get; set; }

      public FontStyle FontStyle { get; set; }

      public FontWeight FontWeight { get; set; }
    }

    private readonly AdornerLayer layer;

    private readonly string initialText;
    private readonly BindingExpressionBase usedBindingExpression;

    private System.Windows.Controls.TextBox editBox;

    /// <summary>
    /// Set by the first Save, so a later Enter or focus loss cannot commit and remove the adorner a
    /// second time.
    /// </summary>
    private bool saved;

    public TextBoxAdorner(AdornerLayer layer, FrameworkElement adornedElement, double? horizontalOffset, double? verticalOffset, string validateMethodName, string editablePart)
      : base(adornedElement)
    {
      this.layer = layer;

      EnsureCorretcElement(adornedElement);

      // AdornedFrameworkElement, ValidateMethod and initialText must be set before CreateTextBox.
      // It measures the initial text through AdornedFrameworkElement and reads ValidateMethod.
      AdornedFrameworkElement = adornedElement;
      HorizontalOffset = horizontalOffset;
      VerticalOffset = verticalOffset;
      ValidateMethod = validateMethodName;
      initialText = GetInitialText(adornedElement);

      EditBox = CreateTextBox(adornedElement);

      var bindingExpression = GetBindingExpression(adornedElement);
      if (bindingExpression != null)
      {
        // The explicit trigger holds edits in the TextBox until Save calls UpdateSource. Only the
        // path and data item are copied, not any other setting of the original binding.
        var binding = new Binding(bindingExpression.ParentBinding.Path.Path) {Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.Explicit};
        binding.Source = bindingExpression.DataItem;

        usedBindingExpression = BindingOperations.SetBinding(EditBox, System.Windows.Controls.TextBox.TextProperty, binding);
        // A non-empty editablePart replaces the bound text shown for editing; the source is still
        // written only on Save.
        if(!string.IsNullOrEmpty(editablePart))
          EditBox.Text = editablePart;
      }
      else
        EditBox.Text = initialText;
    }

    public System.Windows.Controls.TextBox EditBox
    {
      get { return editBox; }
      // The old box is detached before the new one is attached, so this adorner keeps exactly one
      // visual child.
      set
      {
        if(editBox != null)
          RemoveVisualChild(editBox);

        editBox = value;

        if(editBox != null)
          AddVisualChild(editBox);
      }
    }

    public double? HorizontalOffset { get; set; }
    public string ValidateMethod { get; set; }
    public double? VerticalOffset { get; set; }

    protected FrameworkElement AdornedFrameworkElement { get; set; }

    protected override int VisualChildrenCount
    {
      get { return 1; }
    }

    protected override Size ArrangeOverride(Size finalSize)
    {
      // Null offsets are treated as zero until the Loaded handler computes them.
      editBox.Arrange(new Rect(new Point(HorizontalOffset.GetValueOrDefault(0), VerticalOffset.GetValueOrDefault(0)), finalSize));
      return new Size(editBox.ActualWidth, editBox.ActualHeight);
    }

    protected override Visual GetVisualChild(int index)
    {
      if(index != 0)
        throw new ArgumentOutOfRangeException();

      return editBox;
    }

    protected override Size MeasureOverride(Size constraint)
    {
      editBox.Measure(constraint);
      return editBox.DesiredSize;
    }

    /// <summary>
    /// Restores the initial text and drops the error template, then removes the adorner; the bound
    /// source is not updated here.
    /// </summary>
    private void Cancel()
    {
      EditBox.Text = initialText;
      System.Windows.Controls.Validation.SetErrorTemplate(EditBox, null);
      layer.Remove(this);
    }

    private void ComputeOffsetsAndMinSize()
    {
      // Centres the editor vertically over the element. Element height 16 and editor height 22
      // give an offset of -3, or 1 for a Label. The minimum width adds the horizontal offset's
      // size and 8 to the text width, so a 50-wide text in a TextBlock gives 62.2.
      var actualHeight = ((FrameworkElement)AdornedElement).ActualHeight;
      var height = EditBox.ActualHeight;

      VerticalOffset = GetVerticalOffset(actualHeight, height);
      HorizontalOffset = GetHorizontalOffset();

      var size = MeasureString(initialText);
      EditBox.MinWidth = size.Width + Math.Abs(HorizontalOffset.GetValueOrDefault(0)) + 8;
    }

    private System.Windows.Controls.TextBox CreateTextBox(FrameworkElement adornedElement)
    {
      var size = MeasureString(initialText);
      var textInfo = GetTextInfo(adornedElement);

      var box = new System.Windows.Controls.TextBox {
        DataContext = adornedElement.DataContext,
        MinHeight = size.Height,
        MinWidth = size.Width,
        FontFamily = textInfo.FontFamily,
        FontSize = textInfo.FontSize,
        FontWeight = textInfo.FontWeight,
        FontStyle = textInfo.FontStyle,
        FontStretch = textInfo.FontStretch
      };

      // Only when a validation method name is given does the editor get the validation and
      // error-template behaviors.
      if (ValidateMethod != null)
      {
        Interaction.GetBehaviorCollection(box).Add(new ValidationBehavior(){Method = ValidateMethod});
        Interaction.GetBehaviorCollection(box).Add(new ErrorTemplateBehavior());
      }

      box.Loaded += OnTextBoxLoaded;
      box.KeyDown += OnTextBoxKeyDown;
      box.LostKeyboardFocus += OnTextBoxLostFocus;
      return box;
    }

    private void EnsureCorretcElement(FrameworkElement frameworkElement)
    {
      // A Label is accepted only with string content, because its text is later read with ToString
      // and measured.
      if(frameworkElement is TextBlock)
        return;

      var label = frameworkElement as Label;
      if(label != null)
      {
        if(label.Content is string)
          return;

        throw new InvalidOperationException("A label must contain a string to be editable");
      }

      throw new InvalidOperationException("Only controls of type TextBlock or Label are possible");
    }

    /// <summary>
    /// Runs on the UI thread. While Focus fails the timer keeps firing and this is tried again.
    /// After success the timer is stopped, unhooked and disposed.
    /// </summary>
    private void FocusAndSelect(Timer timer)
    {
      if(EditBox.Focus())
      {
        EditBox.SelectAll();

        timer.Stop();
        timer.Elapsed -= FocusAndSelectTimerElapsed;
        timer.Dispose();
      }
    }

    private void FocusAndSelectTimerElapsed(object sender, ElapsedEventArgs args)
    {
      // System.Timers.Timer raises Elapsed on a thread-pool thread, so the focus attempt is
      // marshalled to the editor's dispatcher.
      EditBox.Dispatcher.BeginInvoke(new Action<Timer>(FocusAndSelect), sender);
    }

    private void FocusTextBox()
    {
      // AutoReset defaults to true, so this fires every 100 ms until FocusAndSelect gets focus.
      var timer = new Timer(100);
      timer.Elapsed += FocusAndSelectTimerElapsed;
      timer.Start();
    }

    private BindingExpression GetBindingExpression(FrameworkElement adornedElement)
    {
      var textBlock = adornedElement as TextBlock;
      if(textBlock != null)
        return textBlock.GetBindingExpression(TextBlock.TextProperty);

      var label = adornedElement as Label;
      if(label != null)
        return label.GetBindingExpression(ContentControl.ContentProperty);

      return null;
    }

    /// <summary>
    /// A Label gives 0; the only other accepted element, a TextBlock, gives -4.2.
    /// </summary>
    private double GetHorizontalOffset()
    {
      if (AdornedElement is Label)
        return 0;

      return -4.2;
    }

    private string GetInitialText(FrameworkElement adornedElement)
    {
      var textBlock = adornedElement as TextBlock;
      if(textBlock != null)
        return textBlock.Text;

      var label = adornedElement as Label;
      if(label != null)
        return label.Content.ToString();

      return null;
    }

    private TextInfo GetTextInfo(FrameworkElement adornedElement)
    {
      var textBlock = adornedElement as TextBlock;
      if(textBlock != null)
        return new TextInfo {FontFamily = textBlock.FontFamily, FontSize = textBlock.FontSize, FontWeight = textBlock.FontWeight, FontStretch = textBlock.FontStretch, FontStyle = textBlock.FontStyle};
      var label = adornedElement as Label;
      if(label != null)
        return new TextInfo {FontFamily = label.FontFamily, FontSize = label.FontSize, FontWeight = label.FontWeight, FontStretch = label.FontStretch, FontStyle = label.FontStyle};
      return null;
    }

    private double GetVerticalOffset(double actualHeight, double height)
    {
      if (AdornedElement is Label)
        return -(Math.Abs(actualHeight - height) / 2) + 4;

      return -(Math.Abs(actualHeight - height) / 2);
    }

    private Size MeasureString(string candidate)
    {
      var textInfo = GetTextInfo(AdornedFrameworkElement);
      var formattedText = new FormattedText(candidate, CultureInfo.CurrentUICulture, FlowDirection.LeftToRight, new Typeface(textInfo.FontFamily, textInfo.FontStyle, textInfo.FontWeight, textInfo.FontStretch), textInfo.FontSize, Brushes.Black);

      return new Size(formattedText.Width, formattedText.Height);
    }

    private void OnTextBoxKeyDown(object sender, KeyEventArgs e)
    {
      if (e.Key == Key.Escape)
        Cancel();

      if(e.Key == Key.Return)
      {
        if (System.Windows.Controls.Validation.GetHasError(EditBox))
          return;

        Save();
      }
    }

    private void OnTextBoxLoaded(object sender, RoutedEventArgs args)
    {
      // Offsets passed to the constructor are kept. If either is missing, both are computed from
      // actual heights, and the layer is updated so the adorner is arranged again with them.
      if (!VerticalOffset.HasValue || !HorizontalOffset.HasValue)
      {
        ComputeOffsetsAndMinSize();
        layer.Update();
      }
      FocusTextBox();

      ((System.Windows.Controls.TextBox)sender).SelectAll();
    }

    /// <summary>
    /// Losing focus commits a valid edit and discards an invalid one.
    /// </summary>
    private void OnTextBoxLostFocus(object sender, KeyboardFocusChangedEventArgs e)
    {
      if (System.Windows.Controls.Validation.GetHasError(EditBox))
        Cancel();
      else
        Save();
    }

    private void Save()
    {
      if (saved)
        return;

      saved = true;

      // A bound editor pushes its text through the explicit binding; an unbound one copies it into
      // the TextBlock's Text or the Label's Content.
      if (usedBindingExpression != null)
        usedBindingExpression.UpdateSource();
      else
        SetText(EditBox.Text);
      
      layer.Remove(this);
    }

    private void SetText(string text)
    {
      var textBlock = AdornedElement as TextBlock;
      if(textBlock != null)
      {
        textBlock.Text = text;
        return;
      }

      var label = AdornedElement as Label;
      if(label != null)
        label.Content = text;
    }
  }
}
