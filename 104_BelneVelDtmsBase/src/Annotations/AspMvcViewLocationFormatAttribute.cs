/*
 * Declares a repeatable assembly-level attribute that carries a view location format string.
 */
using System;

namespace BelneVel.Dtms.Base.Annotations
{
  /// <summary>
  /// ASP.NET MVC attribute.
  /// <para>
  /// An extended format for views which is not subject to the ViewResult.ViewName overload.
  /// </para>
  /// </summary>
  [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
  public sealed class AspMvcViewLocationFormatAttribute : Attribute
  {
    /// <summary>
    /// The format argument is not stored anywhere.
    /// </summary>
    public AspMvcViewLocationFormatAttribute(string format)
    {
    }
  }
}
