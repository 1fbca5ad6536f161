namespace BelneVel.MadaConfiguration.View
{
  /// <summary>
  /// Perspective1 is the default value.
  /// </summary>
  public enum ViewPerspective
  {
    Perspective1,

    Perspective2,
    // Names used by the drive configuration (159).
    Mechanical = Perspective1,
    Kinematical = Perspective2
  }
}
