/*
 * Maps simulation components in the world to domain objects in the cell and back, through string
 * properties on each component that hold a system path. The forward direction reads the controller
 * path or the general path, depending on the requested type, and resolves it against the cell
 * through the domain object manager. The reverse direction computes the object's path relative to
 * the cell and scans the world's components for the first one whose matching property equals it,
 * ignoring case. Services come lazily from the optional component framework, and the domain object
 * manager is cached in a static field.
 */
using Syritia.Components;
using Syritia.ObjectStore.DomainObjects;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.AtomsServicesInterfaces;
using System;
using System.ComponentModel.Composition;
using System.Linq;
using TelveVo.Create3D;

namespace LanviTix.AtomsUtils
{
    [Export(typeof(IAtomsResolver))]
    internal class AtomsResolver : IAtomsResolver
    {
        /// <summary>
        /// Read when the requested type is IDeviceController, and matched when mapping a controller
        /// back to its component.
        /// </summary>
        internal const string WoVDeviceControllerSystemPathPropertyName = "WoVDeviceControllerSystemPath";
        internal const string WoVSystemPathPropertyName = "WoVSystemPath";
        /// <summary>
        /// A named object counts as an option when its properties root contains a property with
        /// this name.
        /// </summary>
        private const string OwnerOptionIdentifierPropertyName = "OwnerOption";

        private readonly ISyritiaComponentFramework componentFramework;
        /// <summary>
        /// Static, so the first manager resolved by any instance is reused by all instances.
        /// </summary>
        private static IDomainObjectManager domainObjectManager;
        private IAtomsServices atomsServices;

        [ImportingConstructor]
        public AtomsResolver([Import] IApplication application,
                             [Import(AllowDefault = true)] ISyritiaComponentFramework componentFramework)
        {
            this.Application = application ?? throw new ArgumentNullException(nameof(application));
            // May be null because the import allows a default, and then service lookups through it
            // yield null.
            this.componentFramework = componentFramework;
        }

        public bool IsWorkVisualAvailable()
        {
            return this.componentFramework != null;
        }

        public bool IsOptionObject(IDomainObject domainObject)
        {
            INamedDomainObject domainObjectAsNamed = domainObject as INamedDomainObject;
            return domainObjectAsNamed != null
                   && domainObjectAsNamed.PropertiesRoot != null
                   && domainObjectAsNamed.PropertiesRoot.Properties.Contains(OwnerOptionIdentifierPropertyName);
        }

        public IDeviceController GetDeviceController(ISimComponent simComponent)
        {
            // Tries the component's own controller path first; if that is empty or resolves to
            // nothing, it falls back to the active device found via the general path.
            IDeviceController controller
                = this.GetDomainObjectInternal<IDeviceController>(simComponent, WoVDeviceControllerSystemPathPropertyName);

            if (controller == null)
            {
                IActiveDevice activeDevice = this.GetDomainObject<IActiveDevice>(simComponent);
                if (activeDevice == null)
                {
                    return null;
                }

                controller = activeDevice.Controller;
            }

            return controller;
        }

        public T GetDomainObject<T>(ISimComponent component) where T : class, IDomainObject
        {
            if (component == null)
            {
                throw new ArgumentNullException(nameof(component));
            }

            // For example, T = IDeviceController reads WoVDeviceControllerSystemPath, while
            // IActiveDevice or any other type reads WoVSystemPath.
            string propertyName = this.GetPropertyNameByType<T>();

            return this.GetDomainObjectInternal<T>(component, propertyName);
        }

        public ISimComponent GetSimComponent(IDomainObject domainObject)
        {
            if (domainObject == null)
            {
                throw new ArgumentNullException(nameof(domainObject));
            }

            // Controllers are matched against the controller path property, and all other objects
            // against the general path property.
            string relativePath = GetRelativeCellPath(domainObject);

            return domainObject is IDeviceController
                ? this.GetSimComponentForDeviceController(relativePath)
                : this.GetSimComponent(relativePath);
        }

        private IApplication Application { get; }

        private IAtomsServices AtomsServices
        {
            get
            {
                // Cached once it is non-null; while the framework is missing it stays null and the
                // lookup is repeated on each access.
                return this.atomsServices ?? (this.atomsServices = this.componentFramework?.GetService<IAtomsServices>());
            }
        }

        private IDomainObjectManager DomainObjectManager
        {
            // Requires AtomsServices to be available, since its ObjectStore is read directly.
            get { return domainObjectManager ?? (domainObjectManager = this.AtomsServices.ObjectStore.DomainObjectManager); }
        }

        private static string GetWoVSystemPath(IPropertyContainer container, string propertyName)
        {
            // Takes the first property whose name matches exactly; a null or whitespace-only value
            // gives an empty string, which callers treat as no path.
            IProperty property = container.Properties.FirstOrDefault(p => p.Name == propertyName);

            if (property != null && property.Value != null && !string.IsNullOrWhiteSpace(property.Value.ToString()))
            {
                return property.Value.ToString();
            }

            return string.Empty;
        }

        private T GetDomainObjectInternal<T>(IPropertyContainer container, string propertyName) where T : class, IDomainObject
        {
            string systemPath = GetWoVSystemPath(container, propertyName);

            if (!string.IsNullOrWhiteSpace(systemPath))
            {
                // The cast with as gives null when the object at that path is of another type.
                return this.DomainObjectManager.GetDomainObject(this.AtomsServices.TheCell, systemPath) as T;
            }

            return default(T);
        }

        private string GetPropertyNameByType<T>() where T : class, IDomainObject
        {
            return typeof(T) == typeof(IDeviceController) ? WoVDeviceControllerSystemPathPropertyName : WoVSystemPathPropertyName;
        }

        private string GetRelativeCellPath(IDomainObject domainObject)
        {
            return this.DomainObjectManager.GetPath(this.AtomsServices.TheCell, domainObject);
        }

        private ISimComponent GetSimComponent(string relativeCellPath)
        {
            return this.Application.World.Components.FirstOrDefault(x => relativeCellPath.Equals(GetWoVSystemPath(x, WoVSystemPathPropertyName), StringComparison.OrdinalIgnoreCase));
        }

        private ISimComponent GetSimComponentForDeviceController(string relativeCellPath)
        {
            // Skips components whose general path resolves to a kinematic machine, even when their
            // controller path matches.
            return this.Application.World.Components.FirstOrDefault(
                    x => relativeCellPath.Equals(GetWoVSystemPath(x, WoVDeviceControllerSystemPathPropertyName), StringComparison.OrdinalIgnoreCase)
                         && this.GetDomainObject<IKinematicMachine>(x) == null);
        }
    }

    internal static class Extensions
    {
        internal static T GetService<T>(this ISyritiaComponentFramework componentFramework) where T : class
        {
            // Gives null for a null framework, or when the returned service is not a T.
            return componentFramework?.GetService(typeof(T)) as T;
        }
    }
}
