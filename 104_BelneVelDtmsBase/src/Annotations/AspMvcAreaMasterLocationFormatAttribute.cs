/*
 * Declares a repeatable assembly-level attribute that carries a view location format for areas,
 * used when the master's location is known.
 */
using System;

namespace BelneVel.Dtms.Base.Annotations
{
  /// <summary>
  /// ASP.NET MVC attribute.
  /// <para>
  /// An extended format for views which is not subject to various Controller.View(Object) 
  /// overloads and may be used to locate a view when the location of the master is known.
  /// </para>
  /// </summary>
  [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
  public sealed class AspMvcAreaMasterLocationFormatAttribute : Attribute
  {
    /// <summary>
    /// The format argument is accepted but not kept in any field or property.
    /// </summary>
    public AspMvcAreaMasterLocationFormatAttribute(string format)
    {
    }
  }
}
