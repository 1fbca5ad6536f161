using System.Collections.Generic;
using System.Linq;
using BelneVel.FieldbusMerge.Interfaces;
using BelneVel.FieldbusMerge.Model.Common;
using BelneVel.FieldbusMerge.Model.Common.MergeNodes;
using BelneVel.FieldbusMerge.Model.Common.MergeTasks;
using BelneVel.FieldbusMerge.Model.Profinet.MergeTasks;
using BelneVel.Merge;

namespace BelneVel.FieldbusMerge.Model.Profinet.MergeNodes
{
   /// <summary>
   /// Top merge node for a PROFINET network of the controller: its own PROFINET settings (device
   /// name, SNMP, device stack, controller) and one node per device on the network.
   /// </summary>
   class ProfinetMergeNode : BaseConfigurationFieldbusMergeNode
   {
      internal ProfinetMergeNode(BaseFieldbusMergeNode parent, IDtmTreeNodeProxy targetDtm, IDtmTreeNodeProxy sourceDtm)
         : base(parent, targetDtm, sourceDtm)
      {
      }

      #region Overrides of BaseConfigurationFieldbusMergeNode

      /// <summary>
      /// A network found in one project only differs as a whole; otherwise the children decide.
      /// </summary>
      public override bool AreConfigurationsDifferent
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
            return Children.Any(x => x.AreConfigurationsDifferent);
         }
      }

      /// <summary>
      /// The network node holds no settings of its own.
      /// </summary>
      public override bool AreConfigurationsDifferentLocal => false;

      /// <summary>
      /// A network only in the source is added with its devices, one only in the target is
      /// removed; otherwise the differing children give their tasks.
      /// </summary>
      public override IEnumerable<IDtmMergeActionTask> GetMergeActionTask()
      {
         var mergeAction = GetMergeAction();
         if (mergeAction == MergeAction.Add)
         {
            return new List<IDtmMergeActionTask> { new DeviceAddTask(SignalMerger, Target, Source, ChildrenTagCollectionSelection.Base) };
         }
         if (mergeAction == MergeAction.Remove)
         {
            return new List<IDtmMergeActionTask> { new ProfinetDeviceMergeTask(SignalMerger, mergeAction, Target, Source) };
         }

         return Children.Where(c => c.AreConfigurationsDifferent).SelectMany(c => c.GetMergeActionTask());
      }

      /// <summary>
      /// Children exist only when the network is in both projects: first the controller's own
      /// settings, then the devices matched by identification and display name.
      /// </summary>
      public override void InitializeChildrenList()
      {
         if (Target.IsVirtual || Source.IsVirtual)
         {
            return;
         }

         var configurationNode = new ProfinetConfigurationMergeNode(this, Target, Source);
         configurationNode.InitializeChildrenList();
         Children.Add(configurationNode);

         var targetChildDtms = Target.Nodes;
         var sourceChildDtms = Source.Nodes;
         var mergedChildDtms = targetChildDtms == null || sourceChildDtms == null
            ? targetChildDtms ?? sourceChildDtms
            : targetChildDtms.Union(sourceChildDtms, DtmTreeNodeProxy.IdentificationDisplayNameComparer);
         if (mergedChildDtms == null)
         {
            return;
         }

         foreach (var child in mergedChildDtms.ToList())
         {
            var targetChild = targetChildDtms?.SingleOrDefault(d => d.Equals(child));
            var sourceChild = sourceChildDtms?.SingleOrDefault(d => d.Equals(child));

            // The placeholder of a missing side points at the real node on the other side.
            var target = targetChild ?? new VirtualDtmTreeNodeProxy(Target, sourceChild);
            var source = sourceChild ?? new VirtualDtmTreeNodeProxy(Source, targetChild);

            var deviceNode = new ProfinetDtmMergeNode(this, target, source);
            deviceNode.InitializeChildrenList();
            Children.Add(deviceNode);
         }
      }

      #endregion Overrides of BaseConfigurationFieldbusMergeNode
   }
}
