namespace BelneVel.RuntimeTools.Annotations
{
  using System;

  /// <summary>
  /// Marks a parameter, field or return value that never holds null.
  /// </summary>
  [AttributeUsage(AttributeTargets.Method | AttributeTargets.Parameter | AttributeTargets.Property | AttributeTargets.Delegate | AttributeTargets.Field)]
  public sealed class NotNullAttribute : Attribute
  {
  }
}
