namespace BelneVel.ToolBaseManagement.Merge.Compare
{
  using Atoms.PhysicalObject;

  /// <summary>
  /// Builds merge elements from frame or TCP references taken from another instance.
  /// </summary>
  public interface IToolBaseMergeDataFactory
  {
    /// <summary>
    ///   Creates the specified candidate based on another TBMgmt instance.
    /// </summary>
    /// <param name="candidate">The candidate.</param>
    /// <returns>ToolBaseMergeElement.</returns>
    ToolBaseMergeElement Create(IFrameTcpBaseReference candidate);
  }
}
