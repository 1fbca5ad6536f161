namespace UX.LanviTix.ProcessLayer.Common.Path.TeachPropertyProviders
{
  /// <summary>
  /// Each view kind is filtered and provided on its own.
  /// </summary>
  public enum PathTeachViewKind
  {
    Quick,
    Expert
  }
}
