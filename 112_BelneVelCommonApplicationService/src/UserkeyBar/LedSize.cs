namespace BelneVel.Common.ApplicationServices.UserkeyBar {
  /// <summary>
  /// Size of an LED shown on a layouted area.
  /// </summary>
  public enum LedSize {
    Small,
    Large,
  }
}
