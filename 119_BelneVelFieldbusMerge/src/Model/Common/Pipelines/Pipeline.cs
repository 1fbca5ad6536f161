/*
 * Base for pipelines that hold a set of transforms and process an input of type T; derived classes
 * decide how Process applies them.
 */
using System;
using System.Collections.Generic;

namespace BelneVel.FieldbusMerge.Model.Common.Pipelines
{
  internal abstract class Pipeline<T> : IPipeline<T>
  {
    protected Pipeline()
    {
      Filters = new HashSet<ITransform<T>>();
    }

    public ISet<ITransform<T>> Filters { get; }

    public void DeregisterAll()
    {
      Filters.Clear();
    }

    public bool Register(ITransform<T> transform)
    {
      if (transform == null)
      {
        throw new ArgumentNullException(nameof(transform));
      }

      // Returns false for a transform that is already registered, and the set gives no defined
      // order.
      return Filters.Add(transform);
    }

    public abstract T Process(T input);
  }
}
