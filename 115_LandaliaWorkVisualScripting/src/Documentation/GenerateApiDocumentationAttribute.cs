using System;

namespace Landalia.WorkVisual.Scripting.Documentation
{
  /// <summary>
  /// Multiple instances are allowed, so a target may carry conflicting flags; which one wins is up
  /// to the reader.
  /// </summary>
  [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
  [GenerateApiDocumentation]
  public class GenerateApiDocumentationAttribute : Attribute
  {
    public GenerateApiDocumentationAttribute(bool enableGeneration)
    {
      this.EnableGeneration = enableGeneration;
    }

    /// <summary>
    /// Applying the attribute without arguments enables generation.
    /// </summary>
    public GenerateApiDocumentationAttribute()
      : this(true)
    {
    }

    /// <summary>
    /// Indicates whether script API reference should be generated for a class.
    /// </summary>
    public bool EnableGeneration { get; }
  }
}
