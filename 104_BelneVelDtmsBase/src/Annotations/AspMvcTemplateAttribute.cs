using System;

namespace BelneVel.Dtms.Base.Annotations
{
  /// <summary>
  /// ASP.NET MVC attribute.
  /// <para>Indicates that a parameter is an MVC template.</para>
  /// </summary>
  [AttributeUsage(AttributeTargets.Parameter)]
  public sealed class AspMvcTemplateAttribute : Attribute
  {
  }
}
