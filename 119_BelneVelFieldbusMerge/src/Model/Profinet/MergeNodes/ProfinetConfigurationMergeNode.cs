/*
 * Groups the per-aspect merge nodes of one Profinet device configuration and decides from their
 * results whether the device differs. When exactly one side is virtual, the device counts as added
 * or removed as a whole. Otherwise differences and merge tasks come from the children built in
 * InitializeChildrenList. No children are created for UseLeft, and GetMergeActionTask relies on
 * that empty list to emit a single whole-device add task.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelneVel.Dtms.Common.Helpers;
using BelneVel.FieldbusMerge.Interfaces;
using BelneVel.FieldbusMerge.Model.Common;
using BelneVel.FieldbusMerge.Model.Common.MergeNodes;
using BelneVel.FieldbusMerge.Model.Common.MergeTasks;
using BelneVel.FieldbusMerge.Properties;
using BelneVel.FieldbusMerge.Utils;
using BelneVel.Merge;
using BelneVel.PartialProjectHandler.VisualConfigProjectsHandler;

namespace BelneVel.FieldbusMerge.Model.Profinet.MergeNodes
{
   class ProfinetConfigurationMergeNode : BaseConfigurationFieldbusMergeNode
   {
      internal ProfinetConfigurationMergeNode(BaseFieldbusMergeNode parent, IDtmTreeNodeProxy targetDtm, IDtmTreeNodeProxy sourceDtm)
         : base(parent, targetDtm, sourceDtm)
      {
      }

      #region Overrides of BaseConfigurationFieldbusMergeNode

      public override bool AreConfigurationsDifferent
      {
         get
         {
            // Both sides virtual leaves nothing to compare; exactly one virtual means the device
            // exists on one side only, which counts as a difference regardless of children.
            if (Source.IsVirtual && Target.IsVirtual)
            {
               return false;
            }
            if (Source.IsVirtual || Target.IsVirtual)
            {
               return true;
            }
            return Children.Any(x => x.AreConfigurationsDifferent);
         }
      }

      public override bool AreConfigurationsDifferentLocal
      {
         get
         {
            if (Source.IsVirtual && Target.IsVirtual)
            {
               return false;
            }
            if (Source.IsVirtual || Target.IsVirtual)
            {
               return true;
            }
            // With both sides real the node holds no variables of its own; differences are
            // reported by its children.
            return false;
         }
      }

      public override System.Drawing.Icon Icon
      {
         get { return Resources.LANDALIA; }
      }

      public override string Name
      {
         get { return Resources.MergeNodeProfinetKRCDevice; }
      }

      public override IEnumerable<IDifferenceInformation> GetDifferenceInformation(Predicate<DifferenceInformationType> filter)
      {
         // UseLeft reports the source device as added and DeleteRight the target device as
         // removed; other actions fall back to the base class listing.
         switch (GetMergeAction())
         {
            case MergeAction.UseLeft:
               yield return new DifferenceInformation(Source.DisplayName, DifferenceInformationType.Added);
               break;
            case MergeAction.DeleteRight:
               yield return new DifferenceInformation(Target.DisplayName, DifferenceInformationType.Removed);
               break;
            default:
               foreach (var diffInfo in base.GetDifferenceInformation(filter))
               {
                  yield return diffInfo;
               }
               break;
         }
      }

      public override IEnumerable<IDtmMergeActionTask> GetMergeActionTask()
      {
         // An empty child list under UseLeft is the state InitializeChildrenList leaves, so the
         // whole device is added with the Base tag selection.
         if (!Children.Any() && GetMergeAction() == MergeAction.UseLeft)
         {
            return new List<IDtmMergeActionTask> { new DeviceAddTask(SignalMerger, Target, Source, ChildrenTagCollectionSelection.Base) };
         }

         // Only children reporting a difference contribute, and their task sequences are flattened
         // in child order.
         return Children.Where(c => c.AreConfigurationsDifferent).
                SelectMany(c => c.GetMergeActionTask());
      }

      public override void InitializeChildrenList()
      {
         // Returning early keeps Children empty, which GetMergeActionTask checks.
         if (GetMergeAction() == MergeAction.UseLeft)
         {
            return;
         }

         // deviceName
         var profinetConfigurationDeviceNameMergeNode = new ProfinetConfigurationDeviceNameMergeNode(this, Target, Source);
         Children.Add(profinetConfigurationDeviceNameMergeNode);
         
         // snmp
         var snmpProfinetConfigurationMergeNode = new ProfinetConfigurationSnmpMergeNode(this, Target, Source);
         Children.Add(snmpProfinetConfigurationMergeNode);

         // deviceStackMergeNode
         if (!Target.IsVirtual && ProfinetDeviceDescription.IsProfinetDeviceStackActive(Target.GetParametersAsString()) ||
            (!Source.IsVirtual && ProfinetDeviceDescription.IsProfinetDeviceStackActive(Source.GetParametersAsString())))
         {
            // Reached only when at least one non-virtual side has the device stack active in its
            // parameter string; && binds tighter than ||, so each virtual check guards only its
            // own side.
            var dtmTreeNodeProxy = new ProfinetDeviceStackMergeNode(this, Target, Source);
            Children.Add(dtmTreeNodeProxy);
         }
         // ControllerMergeNode
         var profinetConfigurationControllerMergeNode = new ProfinetConfigurationControllerMergeNode(this, Target, Source);
         Children.Add(profinetConfigurationControllerMergeNode);
      }
      #endregion Overrides of BaseConfigurationFieldbusMergeNode
   }
}
