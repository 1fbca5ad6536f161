namespace UX.LanviTix.ProcessLayer.Common.Path.TeachPropertyProviders
{
  /// <summary>
  /// Each view kind is filtered and provided on its own.
  /// </summary>
  public enum PathTeachViewKind
  {
    Quick,
    Expert,
    // The other version's names of the two views (creating a new action: quick; updating one: expert).
    CreateNewAction = Quick,
    UpdateAction = Expert
  }
}
