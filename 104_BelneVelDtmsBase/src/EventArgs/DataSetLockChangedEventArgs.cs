namespace BelneVel.Dtms.Base.EventArgs
{
    using System;

  /// <summary>
  /// ErgebnisArgumente, die mit einem Ereignis verschickt werden, wenn sich das Schloss an einem Datensatz geändert hat.
  /// </summary>
  public class DataSetLockChangedEventArgs : EventArgs
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="DataSetLockChangedEventArgs"/> class.
    /// </summary>
    /// <param name="systemTag">
    /// Der tag.
    /// </param>
    /// <param name="userName">
    /// Benutzungsname.
    /// </param>
    internal DataSetLockChangedEventArgs(string systemTag, string userName)
    {
      // Both values are stored unchecked, so either may be null or empty.
      this.SystemTag = systemTag;
      this.UserName = userName;
    }

    /// <summary>
    /// Gets SystemTag.
    /// </summary>
    public string SystemTag { get; private set; }

    /// <summary>
    /// Gets UserName.
    /// </summary>
    public string UserName { get; private set; }
  }
}
