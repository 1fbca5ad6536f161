using System.ComponentModel;

namespace BelneVel.SafetyConfig.ViewModel
{
  /// <summary>
  /// Relays the property change notifications of a target object.
  /// </summary>
  internal class NotifyPropertyChangedRelay : INotifyPropertyChanged
  {
    #region Fields

    /// <summary>
    /// At most one target is subscribed at a time.
    /// </summary>
    private INotifyPropertyChanged target;

    #endregion Fields

    #region Events

    /// <summary>
    /// Occurs when a property value changes.
    /// </summary>
    public event PropertyChangedEventHandler PropertyChanged;

    #endregion Events

    #region Properties

    /// <summary>
    /// Gets or sets the target object of the property change listener.
    /// </summary>
    /// <value>The target object.</value>
    public INotifyPropertyChanged Target
    {
      get => target;

      set
      {
        // The old target is unsubscribed before the swap, so it stops forwarding. Setting the same
        // target again resubscribes it once, and setting null leaves no subscription.
        Unregister();
        target = value;
        Register();
      }
    }

    #endregion Properties

    #region Methods

    /// <summary>
    /// Registers this instance for listening to the target object's notifications.
    /// </summary>
    private void Register()
    {
      if (target != null)
      {
        target.PropertyChanged += TargetOnPropertyChanged;
      }
    }

    /// <summary>
    /// Checks the event source and invokes the real property change event.
    /// </summary>
    /// <param name="sender">The sender object.</param>
    /// <param name="e">The PropertyChangedEventArgs.</param>
    private void TargetOnPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      // The original sender is passed on, so listeners see the target as the sender, not the
      // relay.
      PropertyChanged?.Invoke(sender, e);
    }

    /// <summary>
    /// Removes the event listener from the target object and clears the target.
    /// </summary>
    private void Unregister()
    {
      if (target != null)
      {
        target.PropertyChanged -= TargetOnPropertyChanged;
        target = null;
      }
    }

    #endregion Methods
  }
}
