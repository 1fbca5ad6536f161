/*
 * Joins two node providers into one sequence, simulation nodes first and bus nodes after.
 */
using System.Collections.Generic;
using LanviTix.FieldBus.Interfaces;

namespace LanviTix.FieldBus.Implementation
{
  public class MainNodesProvider : INodeProvider
  {
    private readonly INodeProvider busNodeProvider;
    private readonly INodeProvider simNodeProvider;

    public MainNodesProvider(INodeProvider simNodeProvider, INodeProvider busNodeProvider)
    {
      this.simNodeProvider = simNodeProvider;
      this.busNodeProvider = busNodeProvider;
    }

    public IEnumerable<INode> GetNodes()
    {
      // Lazy: each provider is queried only when enumeration reaches it, and again on every new
      // enumeration.
      foreach (var node in simNodeProvider.GetNodes())
        yield return node;

      foreach (var node in busNodeProvider.GetNodes())
        yield return node;
    }
  }
}
