/*
 * A dictionary of arbitrary keys and values shared between build steps, with typed lookups that
 * filter entries by the runtime type of key and value.
 */
namespace BelneVel.CodeGeneration
{
  using System;
  using System.Collections.Generic;
  using System.Linq;

  public class BuildContext : Dictionary<object, object>
  {
    public bool Contains(object key)
    {
      return this.ContainsKey(key);
    }

    public bool ContainsAndIsTypeOf<T>(object key)
    {
      if (!this.Contains(key))
      {
        return false;
      }

      // A null value fails the is test, so a key stored with null counts as absent here and in
      // Get.
      return this[key] is T;
    }

    public T Get<T>(object key)
    {
      if (!this.ContainsAndIsTypeOf<T>(key))
      {
        // Thrown both for a missing key and for a value of another type.
        throw new KeyNotFoundException();
      }

      return (T) this[key];
    }

    public IEnumerable<T> GetAll<T>()
    {
      return this.Values.OfType<T>();
    }

    public IEnumerable<KeyValuePair<K, V>> Pairs<K, V>()
    {
      foreach (var entry in this)
      {
        if (entry.Key is K && entry.Value is V)
        {
          yield return new KeyValuePair<K, V>((K) entry.Key, (V) entry.Value);
        }
      }
    }
  }
}
