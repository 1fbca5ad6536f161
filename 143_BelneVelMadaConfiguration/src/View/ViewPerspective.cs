namespace BelneVel.MadaConfiguration.View
{
  /// <summary>
  /// Perspective1 is the default value.
  /// </summary>
  public enum ViewPerspective
  {
    Perspective1,

    Perspective2
  }
}
