/*
 * Declares a repeatable assembly-level attribute that carries a partial view location format
 * string.
 */
using System;

namespace BelneVel.Dtms.Base.Annotations
{
  /// <summary>
  /// ASP.NET MVC attribute.
  /// <para>
  /// An extended format for partial views which is not subject
  /// to the PartialViewResult.ViewName overload.
  /// </para>
  /// </summary>
  [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
  public sealed class AspMvcPartialViewLocationFormatAttribute : Attribute
  {
    /// <summary>
    /// The format argument is not kept in any field or property.
    /// </summary>
    public AspMvcPartialViewLocationFormatAttribute(string format)
    {
    }
  }
}
