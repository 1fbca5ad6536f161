namespace BelneVel.Krl2.Contracts
{
  /// <summary>
  /// How the model is refreshed after a change: not at all, at once, or in the background.
  /// </summary>
  public enum ModelUpdateMode
  {
    NoUpdate,
    Synchronous,
    Asynchronous,
    LoadFromSourceWithChangeNotification,
    // Name of the other version: the model is updated at once.
    Immediate = Synchronous,
    // Name of the editors adapter (068): the source's text is copied into the model at once.
    Copy = Synchronous,
    File = 4,
    OnlyUpdateThisSubset = 5,
    WorkInProgress = 6
  }
}
