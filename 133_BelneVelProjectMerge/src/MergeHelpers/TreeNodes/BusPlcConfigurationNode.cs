/*
 * Builds a merge tree node labelled with a resource string looked up through the merge manager's
 * service provider, whose children are the bus instance nodes produced for that manager.
 */
using BelneVel.AtomsServices;

namespace BelneVel.ProjectMerge.MergeHelpers.TreeNodes
{
    internal class BusPlcConfigurationNode : MergeTreeBaseNode
    {
        public BusPlcConfigurationNode(MergeTreeBaseNode parentNode, ProjectMergeManager mergeManager)
            : base(parentNode, mergeManager.ServiceProvider.GetServiceSafe<Syritia.Components.ICommonResourceService2>().GetString("StructureProvider.Project.DisplayName@FDTResources"), mergeManager)
        {
        }

        protected override void FillChildren()
        {
            // Each created bus instance node is added as a child in the order the factory returns
            // them.
            foreach (BusInstanceNode node in BusInstanceNode.CreateBusInstanceNodes(MergeManager, this))
            {
                Children.Add(node);
            }
        }
    }
}
