namespace BelneVel.Common.ApplicationServices.UserkeyBar {
  /// <summary>
  /// Base interface used to access userkey information and settings inside the user kay bar framework
  /// </summary>
  public interface IUserkey {
    /// <summary>
    /// Unique identification for each Userkey
    /// </summary>
    string ID { get; }

    /// <summary>
    /// True if this key represents two usual baylor keys 
    /// </summary>
    bool IsDoubleKey { get; }

    /// <summary>
    /// Userkey bar this key is an element of
    /// </summary>
    IUserkeyBar OwnerBar { get; }

    /// <summary>
    /// Position of this key inside the user key bar
    /// </summary>
    int Position { get; }

    /// <summary>
    /// View of this key based on a common structure is located at the key's position
    /// </summary>
    ILayoutedArea View { get; set; }

    /// <summary>
    /// Determines the current use pressed/clicked state of this key
    /// </summary>
    bool IsActive { get; set; }

    /// <summary>
    /// Determines if this key denotes a critical operation
    /// </summary>
    bool IsCritical { get; set; }

    /// <summary>
    /// Determines if continuously pressing a key causes a repeat action to be executed
    /// </summary>
    bool AutoRepeat { get; }

    /// <summary>
    /// Accesss to set and read activation conditions to enable or disable the key's function during run-time.
    /// </summary>
    IActivationSettings ActivationConditions { get; }
  }
}
