/*
 * Declares a repeatable assembly-level attribute that carries a partial view location format for
 * areas.
 */
using System;

namespace BelneVel.Dtms.Base.Annotations
{
  /// <summary>
  /// ASP.NET MVC attribute.
  /// <para>
  /// An extended format for partial views which is not subject to various 
  /// Controller.PartialView(Object) overloads.
  /// </para>
  /// </summary>
  [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
  public sealed class AspMvcAreaPartialViewLocationFormatAttribute : Attribute
  {
    /// <summary>
    /// The format argument is not stored, and no member exposes it.
    /// </summary>
    public AspMvcAreaPartialViewLocationFormatAttribute(string format)
    {
    }
  }
}
