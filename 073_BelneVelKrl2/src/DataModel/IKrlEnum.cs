using System;

namespace BelneVel.Krl2.DataModel
{
  /// <summary>
  /// A KRL enum value held as text, convertible to a .NET enum.
  /// </summary>
  public interface IKrlEnum
  {
    string Value { get; }

    /// <summary>
    /// The text must match a member of T.
    /// </summary>
    T GetValue<T>() where T : struct, IConvertible;
  }
}
