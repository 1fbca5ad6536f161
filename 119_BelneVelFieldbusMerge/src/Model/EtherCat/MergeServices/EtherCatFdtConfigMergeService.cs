/*
 * Compares and transfers the configuration of two EtherCAT DTM nodes in two parts: the device
 * configuration through IMergeableDtm, and the signals through an optional signal merger. Either
 * part is skipped when its collaborator is absent or does not apply, and a skipped part counts as
 * matching. TransportInformation handles only the Transfer action, while the other known actions
 * throw NotSupportedException. GetDetailedDifferencesInformation is an iterator, so it does no
 * work until its result is enumerated, and it yields device differences before signal differences.
 */
using System;
using System.Collections.Generic;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.Dtms.Common.Helpers;
using BelneVel.Dtms.Common.Interfaces;
using BelneVel.Dtms.Common.Xml.FDTDataTypesSchema;
using BelneVel.FieldbusMerge.Interfaces;
using BelneVel.FieldbusMerge.Model.Common;
using BelneVel.FieldbusMerge.Model.EtherCat.MergeServices.Interfaces;
using BelneVel.FieldbusMerge.Utils;
using BelneVel.Merge;

namespace BelneVel.FieldbusMerge.Model.EtherCat.MergeServices
{
  internal class EtherCatFdtConfigMergeService : IConfigMergeService
  {
    private readonly IFieldBusSignalMerger signalMerger;

    internal EtherCatFdtConfigMergeService(IFieldBusSignalMerger signalMerger)
    {
      this.signalMerger = signalMerger;
    }

    public bool TransportInformation(MergeAction action, IActiveDtmTreeNode source, IActiveDtmTreeNode target)
    {
      switch (action)
      {
        case MergeAction.Transfer:
          IMergeableDtm sourceinstance = source.GetDtmInstance as IMergeableDtm;
          IMergeableDtm targetinstance = target.GetDtmInstance as IMergeableDtm;

          // The device config is transferred only when both instances are mergeable and their
          // configs differ.
          if (sourceinstance != null && targetinstance != null && !sourceinstance.HasSameConfig(targetinstance))
          {
            targetinstance.Transfer(sourceinstance);
          }

          // Signals are transferred only when they differ, and a failed signal transfer returns
          // false before CommitChanges is reached.
          if (this.signalMerger != null && !this.signalMerger.HasSameSignal(source as IDtmTreeNodeProxy, target as IDtmTreeNodeProxy) && !this.signalMerger.TransferSignal(source as IDtmTreeNodeProxy, target as IDtmTreeNodeProxy))
            return false;

            // The commit is reached when there is no signal merger, the signals already match, or
            // the signal transfer succeeded.
            target.CommitChanges();
          return true;
        case MergeAction.WriteToEcos:
        case MergeAction.Merge:
        case MergeAction.UserDependedConflict:
          // The exception message is the parameter name "action", not the action's value.
          throw new NotSupportedException(nameof(action));
        default:
          throw new ArgumentOutOfRangeException(nameof(action), action, null);
      }
    }

    /// <summary>
    /// The filter is applied only to signal differences, so device differences are yielded
    /// unfiltered.
    /// </summary>
    public IEnumerable<IDifferenceInformation> GetDetailedDifferencesInformation(Predicate<DifferenceInformationType> filter, IActiveDtmTreeNode source, IActiveDtmTreeNode target)
    {
      IMergeableDtm instance = source.GetDtmInstance as IMergeableDtm;
      IMergeableDtm targetInstance = target.GetDtmInstance as IMergeableDtm;
      if (instance != null && targetInstance != null)
      {
        var differences = targetInstance.GetDifferences(instance);
        foreach (var differenceInformation in differences)
          yield return differenceInformation;
      }

      if (signalMerger != null && !this.signalMerger.HasSameSignal(source as IDtmTreeNodeProxy, target as IDtmTreeNodeProxy))
      {
        // Both extra predicates accept every item, so only the type filter narrows the signal
        // differences.
        var differences = this.signalMerger.GetSignalDifferences(filter, source as IDtmTreeNodeProxy, target as IDtmTreeNodeProxy, x => true, x => true);
        foreach (var differenceInformation in differences)
          yield return differenceInformation;
      }
    }

    public bool HasSameInformation(IActiveDtmTreeNode source, IActiveDtmTreeNode target)
    {
      IMergeableDtm instance = source.GetDtmInstance as IMergeableDtm;
      IMergeableDtm targetInstance = target.GetDtmInstance as IMergeableDtm;
      
      // Nodes whose instances are not mergeable skip the config check and count as having the same
      // config.
      if (instance != null && targetInstance != null && !targetInstance.HasSameConfig(instance))
          return false;

      if (this.signalMerger != null && !this.signalMerger.HasSameSignal(source as IDtmTreeNodeProxy, target as IDtmTreeNodeProxy))
          return false;

      return true;
    }
  }
}
