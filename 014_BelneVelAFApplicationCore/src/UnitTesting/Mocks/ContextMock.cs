using Syritia.UIFramework;

namespace BelneVel.AFApplicationCore.UnitTesting.Mocks
{
  public class ContextMock : IContext
  {
    /// <summary>
    /// The context value.
    /// </summary>
    private object contextValue;

    public ContextMock(string name)
    {
      this.Name = name;
      // A single args instance is reused for every change notification.
      this.EventArgs = new ContextValueChangedEventArgs(this);
    }

    public event ContextValueChangedEventHandler ValueChanged;

    public object Value
    {
      get
      {
        return this.contextValue;
      }

      set
      {
        // Object == compares references, so two separately boxed equal values, such as two boxed
        // 5s, still count as a change and raise ValueChanged.
        if (this.contextValue == value)
        {
          return;
        }

        this.contextValue = value;
        FireValueChanged(this.EventArgs);
      }
    }

    public string Name { get; }

    internal ContextValueChangedEventArgs EventArgs { get; }

    /// <summary>
    /// Fire the value changed event.
    /// </summary>
    /// <param name="e">
    /// The <see cref="ContextValueChangedEventArgs"/> instance containing the event data.
    /// </param>
    protected virtual void FireValueChanged(ContextValueChangedEventArgs e)
    {
      this.ValueChanged?.Invoke(this, e);
    }
  }
}
