/*
 * Replaces, in a destination controller, the controller components and the field bus node that
 * belong to one bus instance with copies from a source controller. A bus description belongs to
 * the instance when its category value equals the bus Guid and the first segment of its category
 * name, split on '/' or '\', equals the instance name, ignoring case. Merge first removes the
 * matching destination items, then copies the source field bus node, then copies the components.
 * As each component is copied, destination nodes found at the same path as the source's customer
 * nodes are repointed at the copied descriptions.
 */
using System;
using System.Linq;
using JetBrains.Annotations;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;

// ReSharper disable InconsistentNaming
// ReSharper disable BitwiseOperatorOnEnumWihtoutFlags

namespace BelneVel.ProjectMerge.MergeHelpers
{
    public class ControllerComponentsMerger
    {
        /// <summary>
        /// The bus Guid and instance name together are the only criteria MatchBusInstance uses to
        /// pick components and nodes on both sides.
        /// </summary>
        private readonly Guid busGuid;
        private readonly string busInstanceName;
        private readonly IDeviceController destinationController;
        private readonly IObjectStore destinationObjectStore;
        private readonly IDeviceController sourceController;
        private readonly IObjectStore sourceObjectStore;

        /// <summary>
        /// Every reference argument is rejected with ArgumentNullException; busGuid is a value type
        /// and is stored as given.
        /// </summary>
        public ControllerComponentsMerger([NotNull] string busInstanceName, Guid busGuid, [NotNull] IDeviceController sourceController, [NotNull] IObjectStore sourceObjectStore, [NotNull] IDeviceController destinationController, [NotNull] IObjectStore destinationObjectStore)
        {
            if (busInstanceName == null)
            {
                throw new ArgumentNullException(nameof(busInstanceName));
            }

            if (sourceController == null)
            {
                throw new ArgumentNullException(nameof(sourceController));
            }

            if (sourceObjectStore == null)
            {
                throw new ArgumentNullException(nameof(sourceObjectStore));
            }

            if (destinationController == null)
            {
                throw new ArgumentNullException(nameof(destinationController));
            }

            if (destinationObjectStore == null)
            {
                throw new ArgumentNullException(nameof(destinationObjectStore));
            }

            this.busInstanceName = busInstanceName;
            this.busGuid = busGuid;
            this.sourceController = sourceController;
            this.sourceObjectStore = sourceObjectStore;
            this.destinationController = destinationController;
            this.destinationObjectStore = destinationObjectStore;
        }

        public void Merge()
        {
            /*
             * Merge ControllerComponents
             * Merge FieldBusNode
             */
            this.RemoveExistingControllerComponents();
            // Removal runs before adding, so matching items already in the destination are
            // replaced rather than duplicated by the copies.
            this.RemoveExistingFieldBusNode();
            this.AddFieldBusNode();
            this.AddControllerComponents();
        }

        private void AddControllerComponents()
        {
            // Components whose description list is null are skipped; ToList fixes the set of
            // source components before any copying starts.
            foreach (IControllerComponent cc in this.sourceController.ControllerComponents
                                                    .Where(c => c.FieldBusDescriptions != null && c.FieldBusDescriptions.Any(this.MatchBusInstance))
                                                    .ToList())
            {
                IControllerComponent newComponent = this.GetControllerComponentCopy(cc);
                IControllerComponent createdComponent = this.destinationController.ControllerComponents.Add(newComponent);
                // Descriptions are paired by index, so the created component must expose its
                // descriptions in the same order and at least the same count as the source
                // component.
                for (int index = 0; index < cc.FieldBusDescriptions.Count; index++)
                {
                    this.RestoreFieldBusDescriptionAssociation(cc.FieldBusDescriptions[index], createdComponent.FieldBusDescriptions[index]);
                }
            }
        }

        /// <summary>
        /// Picks one of three copy strategies: a plain copy when the source has no module type, a
        /// copy with module support switched off when the destination has no module type of that
        /// name, otherwise a copy of the destination module type's member.
        /// </summary>
        private IControllerComponent GetControllerComponentCopy(IControllerComponent sourceControllerComponent)
        {
            if (sourceControllerComponent.ModuleType == null)
            {
                return (IControllerComponent)this.destinationObjectStore.DomainObjectManager.Copy(sourceControllerComponent);
            }

            IDomainModuleType domainModuleType =
                this.destinationObjectStore.DomainObjectManager.DomainModuleTypes.FirstOrDefault(x => x.Name == sourceControllerComponent.ModuleType.Name);
            if (domainModuleType == null)
            {
                // The previous SupportsModules value is restored in finally, so the destination
                // configuration is unchanged even when Copy throws.
                bool before = this.destinationObjectStore.Configuration.SupportsModules;
                try
                {
                    this.destinationObjectStore.Configuration.SupportsModules = false;
                    return (IControllerComponent)this.destinationObjectStore.DomainObjectManager.Copy(sourceControllerComponent);
                }
                finally
                {
                    this.destinationObjectStore.Configuration.SupportsModules = before;
                }
            }

            // This copy starts from the destination's own module template, so only the display
            // name is taken from the source component.
            IControllerComponent result = (IControllerComponent)this.destinationObjectStore.DomainObjectManager.Copy(domainModuleType.Member);
            result.DisplayName = sourceControllerComponent.DisplayName;
            foreach (IFieldBusDescription fieldBusDescription in result.FieldBusDescriptions)
            {
                // Each description of the copy that has "Add" set to true gets it reset to false;
                // the default false is used when the value is absent.
                if (fieldBusDescription.PropertiesRoot.GetValue("Add", false))
                {
                    fieldBusDescription.PropertiesRoot.SetValue("Add", false);
                }
            }

            return result;
        }

        private void AddFieldBusNode()
        {
            // Only the first matching source node is copied; when none matches, nothing is added.
            IFieldBusNode fieldBusNode = this.sourceController.FieldBusNodes.FirstOrDefault(c => this.MatchBusInstance(c.FieldBusDescription));
            if (fieldBusNode != null)
            {
                this.destinationController.FieldBusNodes.Add((IFieldBusNode)this.destinationObjectStore.DomainObjectManager.Copy(fieldBusNode));
            }
        }

        private bool MatchBusInstance(IFieldBusDescription busDescription)
        {
            if (busDescription == null)
            {
                return false;
            }

            if (busDescription.BusCategoryValue != this.busGuid)
            {
                return false;
            }

            // For example, a category name "Bus1\Port2" splits to "Bus1", "Port2", and only "Bus1"
            // is compared; a name without separators is compared whole.
            string[] split = busDescription.BusCategoryName.Split('/', '\\');
            return split[0].Equals(this.busInstanceName, StringComparison.InvariantCultureIgnoreCase);
        }

        private void RemoveExistingControllerComponents()
        {
            // ToList snapshots the matches so that calling Remove does not change the sequence
            // being enumerated.
            foreach (IControllerComponent destCc in this.destinationController.ControllerComponents
                                                        .Where(c => (c.FieldBusDescriptions != null) && c.FieldBusDescriptions.Any(this.MatchBusInstance))
                                                        .ToList())
            {
                destCc.Remove();
            }
        }

        private void RemoveExistingFieldBusNode()
        {
            // Only the first matching destination node is removed, mirroring AddFieldBusNode,
            // which copies a single node.
            IFieldBusNode fieldBusNode = this.destinationController.FieldBusNodes.FirstOrDefault(c => this.MatchBusInstance(c.FieldBusDescription));
            if (fieldBusNode != null)
            {
                fieldBusNode.Remove();
            }
        }

        /// <summary>
        /// For every field bus node in the source that uses sourceDescription, its path relative to
        /// the source controller is resolved under the destination controller. A node found there
        /// is pointed at destinationDescription, and a path that resolves to nothing or to a
        /// non-node object is ignored.
        /// </summary>
        private void RestoreFieldBusDescriptionAssociation(IFieldBusDescription sourceDescription, IFieldBusDescription destinationDescription)
        {
            foreach (IFieldBusNode destinationFieldBusNode in sourceDescription.GetCustomers(typeof(IFieldBusNode)).OfType<IFieldBusNode>())
            {
                string objectPath = this.sourceObjectStore.DomainObjectManager.GetPath(this.sourceController, destinationFieldBusNode);
                if (this.destinationObjectStore.DomainObjectManager.GetDomainObject(this.destinationController, objectPath) is IFieldBusNode sourceFieldBusNode)
                {
                    // The composite description is cleared before the plain description is
                    // assigned, so the node ends up referring only to the copied description.
                    sourceFieldBusNode.CompositeFieldBusDescription = null;
                    sourceFieldBusNode.FieldBusDescription = destinationDescription;
                }
            }
        }
    }
}
