namespace BelneVel.Contracts.Discovery
{
  /// <summary>
  /// The kind of change used in the event
  /// arguments of the DevicesChanged Event.
  /// </summary>
  public enum RepositoryChangeType
  {
    /// <summary>
    /// Not serialized; a plain enum used only in discovery events.
    /// </summary>
    None,
    Reset,
    Finished,
    Add,
    Remove,
    Change,
    Create = Add,
    Delete = Remove,
    NoChanges = None,
    Unchanged = None,
    Added = Add,
    Removed = Remove,
    Modified = Change,
    Updated = Change,
    Cleared = Reset,
    Clear = Reset,
    ProbeFinished = Finished,
    ProbingStarting = 6,
    Progress = 7,
    Refreshed = 8,
    StateOnlineChanged = 9,
    ProbingFinished = Finished,
    RepositoryProbe = ProbingStarting,
    AddDevice = Add,
    DeviceFound = Add,
    RepositoryAdd = Add,
    DeviceRemoved = Remove,
    RepositoryRemove = Remove,
    Changed = Change,
    DeviceChanged = Change,
    RepositoryChange = Change,
    RepositoryCleared = Reset,
    RepositoryReset = Reset,
    ProbingDoneChange = Finished,
    NewDevice = Add,
    RemoveDevice = Remove,
    ContentChange = Change,

    // Names of the other version (198): a device going online or offline.
    Online = 10,
    Offline = 11,
    Undefined = None
  }
}
