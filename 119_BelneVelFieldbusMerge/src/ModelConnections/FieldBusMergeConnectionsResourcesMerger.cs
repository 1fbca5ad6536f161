/*
 * Moves signal resources from source to target connections for one signal provider type.
 * Connections are filtered by side-specific predicates, and their KRC signal ends are gathered
 * into dictionaries keyed by display path. The two dictionaries are then handed to the signal
 * resources merger. Property checks and transfers go to the information merger for the configured
 * provider type, while TransferSignals picks one per signal. Without a resources merger, these
 * operations give false or do nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Jigfdt;
using BelneVel.Atoms.Device;
using BelneVel.FieldbusMerge.Interfaces;
using BelneVel.FieldbusMerge.ModelConnections.Application;
using BelneVel.FieldbusMerge.ModelConnections.KRC;
using BelneVel.PartialProjectHandler.VisualConfigProjectsHandler.Contracts;

namespace BelneVel.FieldbusMerge.ModelConnections
{
  internal class FieldBusMergeConnectionsResourcesMerger<T> where T : ISignal
  {
    private readonly string signalProviderType;
    private readonly Predicate<T> filterSource;
    private readonly Predicate<T> filterTarget;
    private readonly ISignalResourcesMerger<T> signalResourcesMerger;

    public FieldBusMergeConnectionsResourcesMerger(string signalProviderType, Predicate<T> filterSource, Predicate<T> filterTarget, ISignalResourcesMerger<T> signalResourcesMerger)
    {
      this.signalProviderType = signalProviderType;
      this.filterSource = filterSource;
      this.filterTarget = filterTarget;
      this.signalResourcesMerger = signalResourcesMerger;
    }


    /// <summary>
    /// False without a resources merger; otherwise the information merger for signalProviderType
    /// decides.
    /// </summary>
    public bool HaseSameObjectStroreProperty(string propertyName)
    {
      return signalResourcesMerger != null &&
             signalResourcesMerger.GetSignalInformationMerger(signalProviderType).HasSameProperty(propertyName);
    }

    public bool TransferObjectStroreProperty(string propertyName)
    {
      return signalResourcesMerger != null &&
             signalResourcesMerger.GetSignalInformationMerger(signalProviderType).TransferProperty(propertyName);
    }

    public bool TransferResources(IDtmTreeNodeConnectionProxy<T> sourceConnection, IDtmTreeNodeConnectionProxy<T> targetConnection)
    {
      // A connection passes if either end matches the side's filter. The dictionaries then take
      // every KRC end of a passing connection, whether or not that end matched the filter.
      return signalResourcesMerger != null &&
             TransferResources(sourceConnection.Connections
                   .Where(c => FilterSourceConnection(c.Signal1) || FilterSourceConnection(c.Signal2)),
               targetConnection.Connections
                 .Where(c => FilterTargetConnection(c.Signal1) || FilterTargetConnection(c.Signal2)));
    }

    public bool TransferResources(IEnumerable<IConnection<T>> sourceConnections, IEnumerable<IConnection<T>> targetConnections)
    {
      if (signalResourcesMerger != null)
      {
        // Both dictionaries are built here, which also runs the deferred Where filters from the
        // proxy overload.
        var sourceInfo = GetSourceResourcesDictionary(sourceConnections);
        var targetInfo = GetTargetResourcesDictionary(targetConnections);
        return signalResourcesMerger.MergeResources(sourceInfo, targetInfo);
      }
      else
      {
        return false;
      }
    }

    public void TransferSignals(IEnumerable<ISignal> signals)
    {
      foreach (var signal in signals)
      {
        // Looks up the information merger by each signal's own system name, not by
        // signalProviderType; a missing merger at either level skips the signal.
        signalResourcesMerger?.GetSignalInformationMerger(signal.SignalProviderSystemName)?.TransferSignal(signal);
      }
    }

    /// <summary>
    /// Plain indexer writes, so two connections sharing a KRC signal display path leave one entry,
    /// the last one written; non-KRC ends are skipped.
    /// </summary>
    void AddSourceConnection(Dictionary<string, IResourceListElement> sourceInfo, IConnection<T> conn)
    {
      if (conn.Signal1.IsKrcSignal)
      {
        sourceInfo[GetSignalKey(conn.Signal1)] = signalResourcesMerger.GetSourceResourceElement(conn.Signal1);
      }

      if (conn.Signal2.IsKrcSignal)
      {
        sourceInfo[GetSignalKey(conn.Signal2)] = signalResourcesMerger.GetSourceResourceElement(conn.Signal2);
      }
    }

    /// <summary>
    /// Same rules as AddSourceConnection, but the elements come from GetTargetResourceElement.
    /// </summary>
    void AddTargetConnection(Dictionary<string, IResourceListElement> sourceInfo, IConnection<T> conn)
    {
      if (conn.Signal1.IsKrcSignal)
      {
        sourceInfo[GetSignalKey(conn.Signal1)] = signalResourcesMerger.GetTargetResourceElement(conn.Signal1);
      }

      if (conn.Signal2.IsKrcSignal)
      {
        sourceInfo[GetSignalKey(conn.Signal2)] = signalResourcesMerger.GetTargetResourceElement(conn.Signal2);
      }
    }

    private bool FilterSourceConnection(T signal)
    {
      return filterSource.Invoke(signal);
    }

    private bool FilterTargetConnection(T signal)
    {
      return filterTarget.Invoke(signal);
    }

    /// <summary>
    /// The display path is the dictionary key on both sides.
    /// </summary>
    private string GetSignalKey(T signal)
    {
      return signal.DisplayPath;
    }

    private Dictionary<string, IResourceListElement> GetSourceResourcesDictionary(IEnumerable<IConnection<T>> filteredConnections)
    {
      var sourceInfo = new Dictionary<string, IResourceListElement>();
      foreach (var conn in filteredConnections)
      {
        AddSourceConnection(sourceInfo, conn);
      }

      return sourceInfo;
    }

    private Dictionary<string, IResourceListElement> GetTargetResourcesDictionary(IEnumerable<IConnection<T>> filteredConnections)
    {
      var targetInfo = new Dictionary<string, IResourceListElement>();
      foreach (var conn in filteredConnections)
      {
        AddTargetConnection(targetInfo, conn);
      }

      return targetInfo;
    }
  }
}
