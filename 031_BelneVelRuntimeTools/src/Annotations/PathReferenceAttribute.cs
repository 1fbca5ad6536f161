namespace BelneVel.RuntimeTools.Annotations
{
  using System;

  /// <summary>
  /// Marks a parameter or property that holds a path to a file or folder.
  /// </summary>
  [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.Property)]
  public class PathReferenceAttribute : Attribute
  {
    public PathReferenceAttribute()
    {
    }

    public PathReferenceAttribute(string basePath)
    {
      this.BasePath = basePath;
    }

    public string BasePath { get; private set; }
  }
}
