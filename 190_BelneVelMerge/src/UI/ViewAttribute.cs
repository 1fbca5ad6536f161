/*
 * Marks a class with a view Type, read back through ViewType; passing a null type throws
 * ArgumentNullException.
 */
using JetBrains.Annotations;
using System;

namespace BelneVel.Merge.UI
{
  [AttributeUsage(AttributeTargets.Class)]
  public class ViewAttribute : Attribute
  {
    public ViewAttribute([NotNull] Type viewType)
    {
      if (viewType == null)
      {
        throw new ArgumentNullException(nameof(viewType));
      }

      ViewType = viewType;
    }

    public Type ViewType { get; private set; }
  }
}
