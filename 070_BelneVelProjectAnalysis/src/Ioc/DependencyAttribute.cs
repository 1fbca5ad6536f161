#region Using Directives

using System;

#endregion

namespace BelneVel.ProjectAnalysis.Ioc
{
  /// <summary>
  /// Property that will be resolved
  /// </summary>
  [AttributeUsage(AttributeTargets.Property, Inherited = true, AllowMultiple = false)]
  public class DependencyAttribute : Attribute
  {
  }
}
