using System;

namespace BelneVel.ProjectAnalysis.Ioc
{
  /// <summary>
  /// Constructor that the container will use to construct the object
  /// </summary>
  [AttributeUsage(AttributeTargets.Constructor, Inherited = true, AllowMultiple = false)]
  public class InjectionConstructorAttribute : Attribute
  {
  }
}
