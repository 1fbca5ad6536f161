// ReSharper disable once CheckNamespace
namespace BelneVel.ToolBaseManagement.Merge
{
  using Compare;

  /// <summary>
  ///   Offers possibilities to save <see cref="ToolBaseMergeNode" /> to xml file or folders.
  /// </summary>
  internal interface IMergeDataPersistence
  {
    /// <summary>
    ///   Saves the specified <see cref="ToolBaseMergeNode" /> based on implemented strategy.
    /// </summary>
    /// <param name="mergeNode">The merge node.</param>
    void Save(ToolBaseMergeNode mergeNode);
  }
}
