/*
 * Builds the connection filter providers for a merge between two DTM nodes. A fixed provider for
 * the KRC IO adapter comes first. It is followed by one provider per distinct device found among
 * the KRC variable, SPS and application signals on either node's connections. Signals are gathered
 * from both ends of every connection and turned into providers that match signals of the same
 * device. Within each category, providers are deduplicated by name.
 */
using System;
using System.Collections.Generic;
using BelneVel.FieldbusMerge.Interfaces;
using BelneVel.FieldbusMerge.ModelConnections.Application;
using BelneVel.FieldbusMerge.ModelConnections.KRC;
using BelneVel.FieldbusMerge.Properties;
using BelneVel.FieldbusMerge.Utils;
using BelneVel.PartialProjectHandler.Shared;
using BelneVel.PartialProjectHandler.VisualConfigProjectsHandler.Contracts;

namespace BelneVel.FieldbusMerge.ModelConnections
{
  internal class FieldBusConnectionFilterProviderSelector<T> where T : ISignal
  {
    private readonly ISignalResourceProvider<T> signalResourceProvider;
    private readonly IDtmTreeNodeConnectionProxy<T> source;
    private readonly IDtmTreeNodeConnectionProxy<T> target;

    public FieldBusConnectionFilterProviderSelector(ISignalResourceProvider<T> signalResourceProvider, IDtmTreeNodeProxy target, IDtmTreeNodeProxy source)
    {
      this.signalResourceProvider = signalResourceProvider;
      // Nodes that are not connection proxies for T become null and later contribute no signals.
      this.target = target as IDtmTreeNodeConnectionProxy<T>;
      this.source = source as IDtmTreeNodeConnectionProxy<T>;
    }

    /// <summary>
    /// Lazy iterator: the node connections are read only when enumerated, and read again on each
    /// new enumeration.
    /// </summary>
    public IEnumerable<IFieldBusConnectionFilterProvider<T>> GetFilterProviders(Predicate<T> hasTargetPartnerDevice, Predicate<T> hasSourcePartnerDevice)
    {
      // Uses the same predicate on both sides, so any KRC signal belongs to this group on target
      // and source.
      yield return new FieldBusConnectionFilterProvider<T>(signalResourceProvider.GetString("KrcIoAdapter.Name"),
        "KrcIoAdapter",
        Resources.OrangeIntelligenze,
        x => x.IsKrcSignal,
        x => x.IsKrcSignal,
        signalResourceProvider.SignalResourcesMerger,
        hasTargetPartnerDevice,
        hasSourcePartnerDevice,
        new MergeKrcNodeFactory<T>());

      var krcVariableProviders = GetKrcVariableProviders(hasTargetPartnerDevice, hasSourcePartnerDevice);
      foreach (var p in krcVariableProviders.Providers)
      {
        yield return p;
      }

      var spsProviders = GetSpsProviders(hasTargetPartnerDevice, hasSourcePartnerDevice);
      foreach (var p in spsProviders.Providers)
      {
        yield return p;
      }

      var tabProviders = GetTabProviders(hasTargetPartnerDevice, hasSourcePartnerDevice);
      foreach (var p in tabProviders.Providers)
      {
        yield return p;
      }
    }

    /// <summary>
    /// FDT signals match by FDT device name and others by provider system name. For example, two
    /// non-FDT signals with the same system name fall into one group.
    /// </summary>
    private static bool SameDevice(T signal, T x)
    {
      if (signal.IsFdtSignal)
        return x.FdtDeviceName == signal.FdtDeviceName;

      return x.SignalProviderSystemName == signal.SignalProviderSystemName;
    }

    /// <summary>
    /// The signal acts as the group's representative for name and icon, and SameDevice serves as
    /// both base predicates.
    /// </summary>
    private FieldBusConnectionFilterProvider<T> GetProviderForSignal(T signal, Predicate<T> hasTargetPartnerDevice, Predicate<T> hasSourcePartnerDevice) =>
      new FieldBusConnectionFilterProvider<T>(
        signal,
        signalResourceProvider, x => SameDevice(signal, x), x => SameDevice(signal, x),
        hasTargetPartnerDevice,
        hasSourcePartnerDevice,
        new MergeApplicationNodeFactory<T>());

    private FieldBusConnectionFilterProviderContainer<T> GetTabProviders(Predicate<T> hasSourceDevice, Predicate<T> hasTargetDevice)
    {
      var container = new FieldBusConnectionFilterProviderContainer<T>();

      // The source node goes first, so when both nodes yield a signal whose device has the same
      // name, the provider built from the source signal is kept.
      foreach (var targetTab in GetTabSignals(source))
      {
        container.Add(GetProviderForSignal(targetTab, hasSourceDevice, hasTargetDevice));
      }

      foreach (var sourceTab in GetTabSignals(target))
      {
        container.Add(GetProviderForSignal(sourceTab, hasSourceDevice, hasTargetDevice));
      }

      return container;
    }

    private FieldBusConnectionFilterProviderContainer<T> GetKrcVariableProviders(Predicate<T> hasSourceDevice, Predicate<T> hasTargetDevice)
    {
      var container = new FieldBusConnectionFilterProviderContainer<T>();

      // Same order as GetTabProviders: source signals win on duplicate names.
      foreach (var targetTab in GetKrcVariableSignals(source))
      {
        container.Add(GetProviderForSignal(targetTab, hasSourceDevice, hasTargetDevice));
      }

      foreach (var sourceTab in GetKrcVariableSignals(target))
      {
        container.Add(GetProviderForSignal(sourceTab, hasSourceDevice, hasTargetDevice));
      }

      return container;
    }

    private FieldBusConnectionFilterProviderContainer<T> GetSpsProviders(Predicate<T> hasSourceDevice, Predicate<T> hasTargetDevice)
    {
      var container = new FieldBusConnectionFilterProviderContainer<T>();

      foreach (var targetTab in GetSpsSignals(source))
      {
        container.Add(GetProviderForSignal(targetTab, hasSourceDevice, hasTargetDevice));
      }

      foreach (var sourceTab in GetSpsSignals(target))
      {
        container.Add(GetProviderForSignal(sourceTab, hasSourceDevice, hasTargetDevice));
      }

      return container;
    }

    IEnumerable<T> GetFilteredSignalsSignals(IDtmTreeNodeConnectionProxy<T> dtm, Predicate<T> filter)
    {
      // A null node, from a failed cast in the constructor, yields nothing.
      if (dtm == null)
        yield break;

      // The always-true filter takes every connection. Each end is tested on its own, so one
      // connection can yield two signals, and a signal shared by many connections repeats.
      foreach (var connection in dtm.ConnectionInformationProvider
        .FilterConnections(x => true))
      {
        if (filter(connection.Signal1))
        {
          yield return connection.Signal1;
        }

        if (filter(connection.Signal2))
        {
          yield return connection.Signal2;
        }
      }
    }

    private IEnumerable<T> GetTabSignals(IDtmTreeNodeConnectionProxy<T> dtm)
    {
      return GetFilteredSignalsSignals(dtm, s => s.IsApplicationSignal());
    }

    private IEnumerable<T> GetKrcVariableSignals(IDtmTreeNodeConnectionProxy<T> dtm)
    {
      // The adapter kind is looked up from the signal's provider system name, and only KRC
      // variable adapters pass.
      return GetFilteredSignalsSignals(dtm, s => KnownAdapters.GetAdapter(s.SignalProviderSystemName) == KnownAdapter.KrcVariable);
    }

    private IEnumerable<T> GetSpsSignals(IDtmTreeNodeConnectionProxy<T> dtm)
    {
      return GetFilteredSignalsSignals(dtm, s => KnownAdapters.GetAdapter(s.SignalProviderSystemName) == KnownAdapter.Sps);
    }
  }
}
