namespace BelneVel.Krl2.DataModel
{
  /// <summary>
  /// Marks objects that can be made read-only once built.
  /// </summary>
  public interface IFreezable
  {
    /// <summary>
    /// Freezes this instance. No further modifying operations are allowed
    /// with any methods or properties of the item after this method was called.
    /// </summary>
    void Freeze();
  }
}
