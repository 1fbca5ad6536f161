namespace BelneVel.TreeViews.Nodes
{
  /// <summary>
  /// A node of the Landalia tree views, as handed to commands that work on several nodes.
  /// </summary>
  public interface ILandaliaTreeBaseNode
  {
  }
}
