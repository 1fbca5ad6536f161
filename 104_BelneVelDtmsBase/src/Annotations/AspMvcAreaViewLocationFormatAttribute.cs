/*
 * Declares a repeatable assembly-level attribute that carries a view location format for areas,
 * used when the master's location is unknown.
 */
using System;

namespace BelneVel.Dtms.Base.Annotations
{
  /// <summary>
  /// ASP.NET MVC attribute.
  /// <para>
  /// An extended format for areas which is not subject to the Controller.View(Object) 
  /// overload and may be used to locate a view when the location of the master is not known.
  /// </para>
  /// </summary>
  [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
  public sealed class AspMvcAreaViewLocationFormatAttribute : Attribute
  {
    /// <summary>
    /// The format argument is not stored, and no member exposes it.
    /// </summary>
    public AspMvcAreaViewLocationFormatAttribute(string format)
    {
    }
  }
}
