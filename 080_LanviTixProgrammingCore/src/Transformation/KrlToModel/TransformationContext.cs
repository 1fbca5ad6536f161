/*
 * Holds a routine and a string-keyed store of data that transformers share during one
 * transformation. Derived contexts supply the statement list and must assign TransformerData
 * before any data method runs, because this base never sets it. Entries are looked up by key,
 * which defaults to the simple type name, and are created lazily once per key.
 */
using System;
using System.Collections.Generic;
using BelneVel.Krl2.Contracts;
using TelveVo.Create3D;

namespace LanviTix.ProgrammingCore.Transformation.KrlToModel
{
  internal abstract class TransformationContext : ISharedTransformationContext
  {
    protected TransformationContext(IRoutine routine)
    {
      Routine = routine ?? throw new ArgumentNullException(nameof(routine));
    }

    public IRoutine Routine { get; }
    public abstract IReadOnlyList<IKrlStatement> GetAllStatements();

    #region Transformer data

    public void AddTransformerData(string key, object data)
    {
      if (key == null)
      {
        throw new ArgumentNullException(nameof(key));
      }

      TransformerData[key] = data;
    }

    public T GetOrAddTransformerData<T>(Func<ISharedTransformationContext, T> create)
    {
      // The key is typeof(T).Name, so types with the same simple name in different namespaces
      // share one entry.
      return GetOrAddTransformerData(typeof(T).Name, create);
    }

    public T GetOrAddTransformerData<T>(string key, Func<ISharedTransformationContext, T> create)
    {
      if (key == null)
      {
        throw new ArgumentNullException(nameof(key));
      }

      // A value stored under this key with an incompatible type makes the cast throw
      // InvalidCastException.
      if (TransformerData.TryGetValue(key, out var data))
      {
        return (T)data;
      }

      // The factory gets this context, and its result is stored so later calls with this key reuse
      // it without calling create again.
      data = create(this);
      TransformerData[key] = data;

      return (T)data;
    }

    public T GetTransformerData<T>(string key)
    {
      if (TransformerData.TryGetValue(key, out var data))
      {
        return (T)data;
      }

      // A missing key returns default(T), such as null or 0, instead of throwing.
      return default;
    }

    public T GetTransformerData<T>()
    {
      return GetTransformerData<T>(typeof(T).Name);
    }

    public IDictionary<string, object> TransformerData { get; set; }

    #endregion
  }
}
