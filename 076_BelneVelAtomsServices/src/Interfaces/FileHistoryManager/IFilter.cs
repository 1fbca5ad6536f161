using System.Collections.Generic;

namespace BelneVel.AtomsServices.Interfaces.FileHistoryManager
{
  /// <summary>
  /// Generic interface for Filter
  /// </summary>
  /// <typeparam name="T">The generic type to be filtered</typeparam>
  public interface IFilter<T>
    where T : class
  {
    /// <summary>
    /// Execute the filtering operation
    /// </summary>
    /// <param name="inputList">The data to be filtered</param>
    /// <returns></returns>
    IEnumerable<T> Execute(IEnumerable<T> inputList);
  }
}
