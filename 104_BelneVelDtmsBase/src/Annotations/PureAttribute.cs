using System;

namespace BelneVel.Dtms.Base.Annotations
{
  /// <summary>
  /// Indicates that method doesn't contain observable side effects.
  /// <para>
  /// The same as System.Diagnostics.Contracts.PureAttribute.
  /// </para>
  /// </summary>
  /// <example>
  /// <code>
  /// [Pure] int Multiply(int x, int y) { return x * y; }
  /// void M() {
  ///   Multiply(123, 42); // Waring: return value of pure method is not used
  /// }
  /// </code>
  /// </example>
  [AttributeUsage(AttributeTargets.Method, Inherited = true)]
  public sealed class PureAttribute : Attribute
  {
  }
}
