/*
 * Describes one group of signals, such as one device or adapter, for filtering fieldbus
 * connections during a merge. It answers through injected predicates whether a signal belongs to
 * the group on the target or source side. It compares two connection sets with a comparer built
 * over the signal resources merger and hands node creation to a factory. Name, icon and system
 * name are either given up front or read lazily from a representative signal and cached.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using BelneVel.FieldbusMerge.Model.Common;
using BelneVel.FieldbusMerge.Interfaces;
using BelneVel.PartialProjectHandler.VisualConfigProjectsHandler.Contracts;

namespace BelneVel.FieldbusMerge.ModelConnections
{
  internal class FieldBusConnectionFilterProvider<T> : IFieldBusConnectionFilterProvider<T> where T : ISignal
  {
    private readonly T signal;

    private readonly ISignalResourceProvider<T> signalResourceProvider;

    private readonly FieldBusConnectionsComparer<T> fieldBusConnectionsComparer;

    readonly Predicate<T> hasSourcePartnerDevice;
    readonly Predicate<T> hasTargetPartnerDevice;
    readonly Predicate<T> isLeftBaseSignal;
    readonly Predicate<T> isRightBaseSignal;

    private readonly IMergeNodeFactory<T> mergeNodeFactory;
    private Icon icon;
    private string name;
    private string signalProviderSystemName;

    /// <summary>
    /// Signal-based form: display values come later from the resource provider and the stored
    /// signal.
    /// </summary>
    public FieldBusConnectionFilterProvider(T signal,
      ISignalResourceProvider<T> signalResourceProvider,
      Predicate<T> isLeftBaseSignal,
      Predicate<T> isRightBaseSignal,
      Predicate<T> hasSourceDevice,
      Predicate<T> hasTargetDevice,
      IMergeNodeFactory<T> mergeNodeFactory)
    {
      this.signal = signal;
      this.signalResourceProvider = signalResourceProvider;
      this.isLeftBaseSignal = isLeftBaseSignal;
      this.isRightBaseSignal = isRightBaseSignal;
      // The predicate passed as hasSourceDevice answers HasTargetPartnerDevice, and
      // hasTargetDevice answers HasSourcePartnerDevice. FieldBusConnectionFilterProviderSelector
      // passes its hasTargetPartnerDevice into this slot, so the names line up end to end.
      hasTargetPartnerDevice = hasSourceDevice;
      hasSourcePartnerDevice = hasTargetDevice;
      this.mergeNodeFactory = mergeNodeFactory;
      fieldBusConnectionsComparer = new FieldBusConnectionsComparer<T>(signalResourceProvider.SignalResourcesMerger);
    }

    /// <summary>
    /// Named form for adapter-wide groups: name, system name and icon are stored directly, and no
    /// signal or resource provider is kept.
    /// </summary>
    public FieldBusConnectionFilterProvider(string name,
      string signalProviderSystemName,
      Icon icon,
      Predicate<T> isLeftBaseSignal,
      Predicate<T> isRightBaseSignal,
      ISignalResourcesMerger<T> langTextMergerService,
      Predicate<T> hasSourceDevice,
      Predicate<T> hasTargetDevice,
      IMergeNodeFactory<T> mergeNodeFactory)
    {
      this.isLeftBaseSignal = isLeftBaseSignal;
      this.isRightBaseSignal = isRightBaseSignal;
      hasTargetPartnerDevice = hasSourceDevice;
      hasSourcePartnerDevice = hasTargetDevice;
      this.mergeNodeFactory = mergeNodeFactory;
      fieldBusConnectionsComparer = new FieldBusConnectionsComparer<T>(langTextMergerService);
      this.name = name;
      this.icon = icon;
      this.signalProviderSystemName = signalProviderSystemName;
    }


    public Icon Icon
    {
      get
      {
        // Fetched from the provider for the stored signal and cached; a null result is fetched
        // again on the next read.
        if (icon == null)
        {
          icon = signalResourceProvider.GetSignalDeviceIcon(signal);
        }

        return icon;
      }
    }

    public string Name
    {
      get
      {
        if (name == null)
        {
          name = signalResourceProvider.GetSignalDeviceName(signal);
        }

        return name;
      }
    }

    /// <summary>
    /// The name doubles as the key, so FieldBusConnectionFilterProviderContainer keeps one provider
    /// per device name.
    /// </summary>
    public string Key => Name;

    public string SignalProviderSystemName
    {
      get
      {
        if (signalProviderSystemName == null)
        {
          signalProviderSystemName = signal.SignalProviderSystemName;
        }

        return signalProviderSystemName;
      }
    }

    /// <summary>
    /// The target side uses the left predicate, and IsSourceBaseSignal uses the right one.
    /// </summary>
    public bool IsTargetBaseSignal(T signal)
    {
      return isLeftBaseSignal.Invoke(signal);
    }

    public IFieldbusMergeConnectionsNode CreateMergeNode(IFieldbusMergeConnectionsNode rootFieldbusMergeConnectionsNode, IDtmTreeNodeProxy target, IDtmTreeNodeProxy source)
    {
      return mergeNodeFactory.CreateNode(rootFieldbusMergeConnectionsNode, target, source, this);
    }

    public bool HasSameConnections(IEnumerable<IConnection<T>> sourceConnections, IEnumerable<IConnection<T>> targetConnections)
    {
      // Only an Equal result counts; any other comparer outcome gives false.
      return fieldBusConnectionsComparer.HasSameConnections(sourceConnections, targetConnections) == FieldBusConnectionsComparerResult.Equal;
    }

    public bool HasTargetPartnerDevice(T signal)
    {
      return hasTargetPartnerDevice.Invoke(signal);
    }

    public bool HasSourcePartnerDevice(T signal)
    {
      return hasSourcePartnerDevice.Invoke(signal);
    }

    public bool IsSourceBaseSignal(T signal)
    {
      return isRightBaseSignal.Invoke(signal);
    }
  }
}
