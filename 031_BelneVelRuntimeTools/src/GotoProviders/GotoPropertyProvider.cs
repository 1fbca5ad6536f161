/*
 * Supplies go-to targets for every property of the cell's domain objects. Provide walks the object
 * tree from the cell, flattens each object's nested property nodes and yields one target per
 * property, with a display path, a context subtitle and the property's absolute path in Tag. Jump
 * turns that Tag back into a domain object and asks the UI framework to navigate through a
 * propertyjump URI. Provide is a lazy iterator, so the walk runs only as the caller enumerates.
 */
using System.Collections.Generic;
using System.Linq;
using Syritia.ObjectStore;
using Syritia.UIFramework;
using JetBrains.Annotations;
using BelneVel.Atoms;
using BelneVel.AtomsServices.Interfaces.GoTo;
using BelneVel.AtomsServicesInterfaces;

namespace BelneVel.RuntimeTools.GotoProviders
{
    public class GotoPropertyProvider : IGotoProvider
    {
        private readonly IUIFramework2 uiFramework2;

        public GotoPropertyProvider([NotNull] IAtomsServices atomsServices, [NotNull] IUIFramework2 uiFramework2)
        {
            this.uiFramework2 = uiFramework2;
            Name = GetType().Name;
            AtomsServices = atomsServices;
            ObjectStore = atomsServices.ObjectStore;
        }

        public string Name { get; private set; }

        public bool CanProvide()
        {
            // Requires an open solution and at least one device controller in the cell.
            return ObjectStore.Solution.IsOpen && AtomsServices.TheCell.DeviceControllers.Any();
        }

        public void Jump(IGotoTarget jumpTarget)
        {
            // Targets of other types are ignored.
            GotoTarget gotoTarget = jumpTarget as GotoTarget;
            if (gotoTarget != null)
            {
                // The cast relies on Tag holding the absolute path string set in CreateGotoTarget,
                // so only targets made by this provider pass through here.
                string path = (string)gotoTarget.Tag;

                // A path that no longer resolves, for example after the object was removed, makes
                // the jump do nothing.
                var domainObject = ObjectStore.DomainObjectManager.GetDomainObject(path);
                if (domainObject != null)
                {
                    uiFramework2.Jump(new System.Uri($"propertyjump://{path}"), domainObject);
                }
            }
        }

        public IEnumerable<IGotoTarget> Provide()
        {
            // Every target from one enumeration gets the same priority: 1010 when the
            // selected-solution context names the domain objects provider, otherwise 0. Because
            // Provide is an iterator, this is read when enumeration starts, not when Provide is
            // called.
            int priority = object.Equals(uiFramework2.GetContext("Syritia.ObjectStore.SelectedSolution").Value, "Syritia.ObjectStoreUI.StructureProvider.DomainObjectsProvider") ? 1010 : 0;
            // The object list is fully built before the first target is yielded.
            List<INamedDomainObject> list = GetDomainObjects(AtomsServices.TheCell).ToList();
            foreach (var item in list)
            {
                if (item == null)
                {
                    continue;
                }

                var properties = GetProperties(item.PropertiesRoot);
                foreach (var property in properties)
                {
                    yield return CreateGotoTarget(item, property, priority);
                }
            }
        }

        internal IAtomsServices AtomsServices { get; private set; }

        internal IObjectStore ObjectStore { get; private set; }

        /// <summary>
        /// The cell's objects: the cell's domain object is the object store composite the walk starts at.
        /// </summary>
        private static IEnumerable<INamedDomainObject> GetDomainObjects(BelneVel.Atoms.ICell cell)
        {
            // A cell that is not an object store composite gives null and so an empty sequence.
            return GetDomainObjects(cell as Syritia.ObjectStore.Model.IComposite);
        }

        /// <summary>
        /// Yields the composite itself if named, then, for each named child, the results of
        /// recursing into that child's own children before the child itself. For a named cell
        /// holding named composite M, which holds named A, which holds named B, the order is cell,
        /// A, B, M. Unnamed children are skipped along with everything beneath them, and a
        /// grandchild that is not a composite yields nothing.
        /// </summary>
        private static IEnumerable<INamedDomainObject> GetDomainObjects(Syritia.ObjectStore.Model.IComposite composite)
        {
            if (composite == null)
            {
                yield break;
            }
            if (composite is INamedDomainObject domainMot)
            {
                yield return domainMot;
            }
            foreach (Syritia.ObjectStore.Model.IObject module in composite.Children)
            {
                INamedDomainObject domainModule = module as INamedDomainObject;
                if (domainModule != null)
                {
                    if (module is Syritia.ObjectStore.Model.IComposite composite2)
                    {
                        foreach (Syritia.ObjectStore.Model.IObject child in composite2.Children)
                        {
                            List<INamedDomainObject> domainObjectList = GetDomainObjects(child as Syritia.ObjectStore.Model.IComposite).ToList();
                            foreach (var item in domainObjectList)
                            {
                                yield return item;
                            }
                        }
                    }
                    yield return domainModule;
                }
            }
        }

        /// <summary>
        /// Collects depth-first: each node's own properties come before those of its sub-nodes,
        /// recursively.
        /// </summary>
        private static IList<IPropertyDescription> GetProperties(IPropertiesNode propertiesNode)
        {
            List<IPropertyDescription> properties = new List<IPropertyDescription>();

            foreach (var property in propertiesNode.Properties)
            {
                properties.Add(property);
            }

            foreach (var node in propertiesNode.Nodes)
            {
                properties.AddRange(GetProperties(node));
            }

            return properties;
        }

        private IGotoTarget CreateGotoTarget(INamedDomainObject domainObject, IPropertyDescription propertyDescription, int priority)
        {
            // Replace strips every occurrence of these segments, not just a leading one, to give a
            // shorter display path.
            var path = domainObject.RelativePath(propertyDescription)
                                          .Replace("PropertiesRoot/", string.Empty)
                                          .Replace("Nodes#", string.Empty)
                                          .Replace("Properties#", string.Empty);

            // The display path is the title and the absolute path is the Tag, because Jump must
            // resolve it through the domain object manager.
            GotoTarget target = new GotoTarget(path, propertyDescription.DefaultName())
            {
                SubTitle = $"[{GetContextInformation(domainObject)}] - {path}",
                Icon = DefaultImageAttribute.GetValue(propertyDescription),
                Tag = propertyDescription.AbsolutePath(),
                Priority = priority
            };
            // Properties without a value get no description.
            if (propertyDescription.Value != null)
            {
                target.Description = propertyDescription.Value.ToString();
            }

            return target;
        }

        /// <summary>
        /// For a drive whose axis belongs to a machine with a controller, gives "controller:
        /// machine/axis/motor/drive", otherwise "axis/drive". A motor adds its own name to its
        /// parent drive's context. Any other object is prefixed with its parent's name unless that
        /// parent is the cell.
        /// </summary>
        private static string GetContextInformation(INamedDomainObject domainObject)
        {
            if (domainObject is BelneVel.Atoms.KinematicMachine.IDrive drive)
            {
                BelneVel.Atoms.KinematicMachine.IKinematicNode axis = drive.KinematicNode;
                if (axis.Parent is BelneVel.Atoms.KinematicMachine.IKinematicMachine machine && machine.Controller != null)
                {
                    return $"{machine.Controller.DefaultName()}: {machine.DefaultName()}/{axis.DefaultName()}/{drive.Motor.DefaultName()}/{drive.DefaultName()}";
                }
                else
                {
                    return $"{axis.DefaultName()}/{drive.DefaultName()}";
                }
            }
            if (domainObject is BelneVel.Atoms.KinematicMachine.IMotor motor)
            {
                return $"{GetContextInformation(motor.Parent as BelneVel.Atoms.KinematicMachine.IDrive)}/{motor.DefaultName()}";
            }
            if (domainObject.Parent is BelneVel.Atoms.ICell == false)
            {
                return $"{domainObject.Parent.DefaultName()} - {domainObject.DefaultName()}";
            }
            else
            {
                return domainObject.DefaultName();
            }
        }
    }
}
