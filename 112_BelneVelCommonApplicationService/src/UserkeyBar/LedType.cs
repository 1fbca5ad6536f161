namespace BelneVel.Common.ApplicationServices.UserkeyBar {
  /// <summary>
  /// Colour/state of an LED shown on a layouted area.
  /// </summary>
  public enum LedType {
    Off,
    Green,
    Red,
    Yellow,
  }
}
