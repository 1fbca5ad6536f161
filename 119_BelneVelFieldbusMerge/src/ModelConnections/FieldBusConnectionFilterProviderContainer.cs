/*
 * Collects filter providers keyed by their Key. It keeps the first provider added for each key and
 * silently ignores later ones with the same key.
 */
using System.Collections.Generic;
using BelneVel.FieldbusMerge.Interfaces;
using BelneVel.PartialProjectHandler.VisualConfigProjectsHandler.Contracts;

namespace BelneVel.FieldbusMerge.ModelConnections
{
  internal class FieldBusConnectionFilterProviderContainer<T> where T : ISignal
  {
    private readonly Dictionary<string, IFieldBusConnectionFilterProvider<T>> providersDic;

    public FieldBusConnectionFilterProviderContainer()
    {
      providersDic = new Dictionary<string, IFieldBusConnectionFilterProvider<T>>();
    }
    
    /// <summary>
    /// Enumerates in the dictionary's own order, which is not guaranteed to match insertion order.
    /// </summary>
    public IEnumerable<IFieldBusConnectionFilterProvider<T>> Providers => providersDic.Values;

    internal void Add(IFieldBusConnectionFilterProvider<T> provider)
    {
      if (!providersDic.ContainsKey(provider.Key))
      {
        providersDic.Add(provider.Key, provider);
      }
    }
  }
}
