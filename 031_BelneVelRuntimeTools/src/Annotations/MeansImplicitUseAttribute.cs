namespace BelneVel.RuntimeTools.Annotations
{
  using System;

  /// <summary>
  /// Marks a symbol that is used implicitly (reflection, serialization, XAML), so it is not reported unused.
  /// </summary>
  [AttributeUsage(AttributeTargets.All, AllowMultiple = false, Inherited = true)]
  public sealed class MeansImplicitUseAttribute : Attribute
  {
  }
}
