namespace BelneVel.KernelSystem
{
  /// <summary>
  /// The coordinate system type of a base frame, as the kernel keeps it with the base.
  /// </summary>
  public enum EEsysEnum
  {
  }
}
