/*
 * Builds the merge-tree branch that compares the controller's data properties between the offline
 * and online objects, with one child node per property. The parent lists the offline object's data
 * properties in FillChildren. Each child reads the same PropertyInfo from both objects by
 * reflection and writes the online value back through it when merged.
 */
using Syritia.ObjectStore.DomainObjects;
using BelneVel.ProjectMerge.Properties;
using System.Reflection;

namespace BelneVel.ProjectMerge.MergeHelpers.TreeNodes
{
    internal class DomainObjectPropertiesMergeNode : MergeTreeBaseNode
    {
        public DomainObjectPropertiesMergeNode(MergeTreeBaseNode parentNode, ProjectMergeManager mergeManager) : base(parentNode, Resources.MergePropertiesNodeName, mergeManager)
        {
        }

        protected override void FillChildren()
        {
            // The property list comes only from the offline object, yet each PropertyInfo is also
            // read from the online object, so both must expose it.
            var domainObject = (IDomainObject) MergeManager.OfflineController;
            foreach (var property in domainObject.GetDataProperties())
            {
                Children.Add(new DomainObjectPropertyNode(this, property, MergeManager, MergeManager.OfflineController, MergeManager.OnlineController));
            }
        }
    }

    internal class DomainObjectPropertyNode : MergeTreeBaseNode
    {
        private readonly PropertyInfo propertyInfo;
        private readonly IDomainObject offlineObject;
        private readonly IDomainObject onlineObject;

        public DomainObjectPropertyNode(MergeTreeBaseNode parentNode, PropertyInfo propertyInfo, ProjectMergeManager mergeManager, IDomainObject offlineObject, IDomainObject onlineObject) : base(parentNode,
            propertyInfo.Name.GetResourceString(), mergeManager)
        {
            this.propertyInfo = propertyInfo;
            this.offlineObject = offlineObject;
            this.onlineObject = onlineObject;

            // Property rows show no icon.
            Image = null;
        }

        public override void MergeOnlineValue()
        {
            // Inserted and Updated both copy the online value into the offline object, and Deleted
            // clears the offline value to null; any other change type leaves the offline object
            // untouched.
            switch (NodeType)
            {
                case NodeChangeType.Inserted:
                case NodeChangeType.Updated:
                    this.propertyInfo.SetValue(this.offlineObject, this.OnlineValue, null);
                    break;
                case NodeChangeType.Deleted:
                    this.propertyInfo.SetValue(this.offlineObject, null, null);
                    break;
            }
        }

        protected override void ComputeOnlineOfflineValues()
        {
            OnlineValue = this.propertyInfo.GetValue(this.onlineObject, null);
            OfflineValue = this.propertyInfo.GetValue(this.offlineObject, null);
            // Availability means only non-null, so a property holding null on one side counts as
            // absent on that side.
            OnlineValueAvailable = OnlineValue != null;
            OfflineValueAvailable = OfflineValue != null;
        }
    }
}
