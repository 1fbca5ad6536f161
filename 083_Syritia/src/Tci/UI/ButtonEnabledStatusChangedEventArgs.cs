using System;

namespace Syritia.Tci.UI
{
  /// <summary>
  /// Immutable carrier of one flag, fixed by the constructor.
  /// </summary>
  public class ButtonEnabledStatusChangedEventArgs : EventArgs
  {
    // indicates if the "back" or "Next" button is enabled or not
    private readonly bool enabled = false;

    public bool Enabled
    {
      get { return this.enabled; }
    }

    public ButtonEnabledStatusChangedEventArgs(bool enabled)
    {
      this.enabled = enabled;
    }
  }
}
