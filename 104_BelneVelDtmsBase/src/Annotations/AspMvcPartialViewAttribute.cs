using System;

namespace BelneVel.Dtms.Base.Annotations
{
  /// <summary>
  /// ASP.NET MVC attribute.
  /// <para>
  /// Indicates that a parameter is a MVC partial view.
  /// </para>
  /// </summary>
  [AttributeUsage(AttributeTargets.Method | AttributeTargets.Parameter)]
  public sealed class AspMvcPartialViewAttribute : PathReferenceAttribute
  {
  }
}
