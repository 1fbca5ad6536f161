using System;

namespace BelneVel.Dtms.Base.Annotations
{
  /// <summary>
  /// Indicates that parameter should be instantly handled.
  /// <para>
  /// Helps to avoid warnings like “Closure over Foreach.Variable" and "Access to Modified Closure”.
  /// </para>
  /// </summary>
  /// <example>
  /// <code>
  /// static void InstantHandle([InstantHandle] Action action) {
  ///   action();
  /// }
  /// void Examples()
  /// {
  ///   string item;
  ///   foreach (string s in new[]{""})
  ///   {
  ///     // always ok, because call is instant
  ///     InstantHandle(() => Console.WriteLine(s)); 
  ///         
  ///     // error, because closure cannot be unbound in this way
  ///     new Action(() => Console.WriteLine(s)); 
  ///         
  ///     // error, because closure cannot be unbound in this way
  ///     InstantHandle(() => item = s); 
  /// 
  ///     // always ok, because call is instant and closure is unbound after the call
  ///     InstantHandle(() => item = s.ToUpper()); 
  ///   }
  /// }
  /// </code>
  /// </example>
  [AttributeUsage(AttributeTargets.Parameter, Inherited = true)]
  public sealed class InstantHandleAttribute : Attribute
  {
  }
}
