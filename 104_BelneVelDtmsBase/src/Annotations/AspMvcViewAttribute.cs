using System;

namespace BelneVel.Dtms.Base.Annotations
{
  /// <summary>
  /// ASP.NET MVC attribute. 
  /// <para>Indicates that a parameter is an MVC view.</para>
  /// </summary>
  [AttributeUsage(AttributeTargets.Method | AttributeTargets.Parameter)]
  public sealed class AspMvcViewAttribute : PathReferenceAttribute
  {
  }
}
