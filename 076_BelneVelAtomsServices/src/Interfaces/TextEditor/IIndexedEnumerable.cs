using System.Collections.Generic;

namespace BelneVel.AtomsServices.Interfaces.TextEditor
{
  /// <summary>
  /// Indexable Enumerable
  /// </summary>
  /// <typeparam name="T"></typeparam>
  public interface IIndexedEnumerable<T> : IEnumerable<T>
  {
    /// <summary>
    /// Gets the item at the specified index.
    /// </summary>
    /// <value>
    /// The item at the specified index..
    /// </value>
    T this[int index] { get; }
  }
}
