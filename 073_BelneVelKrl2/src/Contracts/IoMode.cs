namespace BelneVel.Krl2.Contracts
{
  /// <summary>
  /// Switch state of an input or output.
  /// </summary>
  public enum IoMode
  {
    On,
    Off
  }
}
