namespace LanviTix.Programming.Ui.Input
{
  using System.Windows;
  using System.Windows.Input;
  using System.Windows.Interactivity;

  /// <summary>
  /// A <see cref="TriggerBase{T}"/> which watches for InputGestures.
  /// </summary>
  public class InputGestureTrigger : TriggerBase<UIElement>
  {
    /// <summary>
    /// Identifies the <see cref="InputGestureTrigger.InputGesture">InputGesture</see> dependency property.
    /// </summary>
    public static readonly DependencyProperty InputGestureProperty = DependencyProperty.Register(
        nameof(InputGesture),
        typeof(InputGesture),
        typeof(InputGestureTrigger),
        new PropertyMetadata(null));

    /// <summary>
    /// Initializes a new instance of the <see cref="InputGestureTrigger"/> class.
    /// </summary>
    public InputGestureTrigger(InputGesture inputGesture)
    {
      // Set through the dependency property, so a binding can replace it later.
      this.InputGesture = inputGesture;
    }

    /// <summary>
    /// Gets or sets the input gesture for this trigger.
    /// </summary>
    public InputGesture InputGesture
    {
      get { return (InputGesture)this.GetValue(InputGestureProperty); }
      set { this.SetValue(InputGestureProperty, value); }
    }

    /// <inheritdoc />
    protected override void OnAttached()
    {
      // KeyDown bubbles, so keys pressed in child elements reach this trigger unless something
      // handles them first.
      this.AssociatedObject.KeyDown += this.OnKeyDown;
    }

    /// <inheritdoc />
    protected override void OnDetaching()
    {
      this.AssociatedObject.KeyDown -= this.OnKeyDown;
    }

    /// <summary>
    /// Called when the key down event of the associated object occurs.
    /// </summary>
    /// <param name="sender">The key down sender.</param>
    /// <param name="e">The <see cref="KeyEventArgs"/> instance containing the event data.</param>
    private void OnKeyDown(object sender, KeyEventArgs e)
    {
      // InputGesture must be set while attached, because it is called directly on each key press.
      if (this.InputGesture.Matches(this.AssociatedObject, e))
      {
        // Marks the key handled so it bubbles no further. Actions get a null parameter.
        e.Handled = true;
        this.InvokeActions(null);
      }
    }
  }
}
